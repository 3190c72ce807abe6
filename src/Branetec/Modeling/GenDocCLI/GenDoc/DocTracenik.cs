/*
 * Tracer handed to DocRunner that adds nothing beyond the base GenDocTracer.
 */
using Borland.Together.GenDoc;

namespace Branetec.Modeling.GenDocCLI.GenDoc
{
    class DocTracenik : GenDocTracer
    {
        public DocTracenik()
            : base()
        {
        }
    }
}
