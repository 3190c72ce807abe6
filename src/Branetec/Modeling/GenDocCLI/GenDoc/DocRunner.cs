/*
 * Wraps a DocGenerator and runs its stages in a fixed order: documentation, then images only when
 * the optioner asks for them, then the XSL transformation, then Finish. TraverseModel runs only
 * the first stage and ignores its argument.
 */
using Borland.Together.GenDoc;

namespace Branetec.Modeling.GenDocCLI.GenDoc
{
    class DocRunner
    {
        DocGenerator generator;
        GenDocOptioner myOptioner;
        public DocRunner(GenDocOptioner optioner, GenDocTracer tracer)
        {
            this.generator = new DocGenerator(optioner, tracer);
            myOptioner = optioner;
        }
        public void execute()
        {
            generator.GenerateDocumnetation();
            if (myOptioner.GenerateImages)
            {
                generator.GenerateImages();
            }
            generator.doXslTransformation();
            generator.Finish();
        }
        public void TraverseModel(object[] data)
        {
            generator.GenerateDocumnetation();
        }
    }
}
