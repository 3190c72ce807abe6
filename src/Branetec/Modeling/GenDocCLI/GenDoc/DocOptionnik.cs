/*
 * Builds generator options for one model root entity. The output folder is resolved against the
 * current directory, the XSL and CSS paths point into the locale GenDoc folder from FolderGate,
 * and images and navigation are switched on with no viewer launch; ModelExporter may later turn
 * images or navigation off.
 */
using System;
using Borland.Together.GenDoc;
using Borland.Together.OpenAPI3.Model.Elements;
using System.IO;

namespace Branetec.Modeling.GenDocCLI.GenDoc
{
    class DocOptionnik : GenDocOptioner
    {
        public DocOptionnik(Entity root, string outputFolder) : base(root)
        {
            // A relative value such as "doc" becomes <current directory>\doc.
            if (!Path.IsPathRooted(outputFolder))
                this.OutputFolder = System.IO.Path.Combine(Directory.GetCurrentDirectory(), outputFolder);
            else
                this.OutputFolder = outputFolder;
            string relativePath = FolderGate.GetInstance().GetPathToGenDocStuff();


            String XSLPath = relativePath + @"\uml.xsl";
            base.XSLTransformation = XSLPath;

            String CSSPath = relativePath + @"\stylesheet.css";
            base.CSSPath = CSSPath;

            base.GenerateImages = true;
            base.Navigation = true;
            base.LaunchViewer = false;
        }
    }
}
