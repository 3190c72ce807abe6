// Stand-in for Together's GenDoc generator (Borland.Together.GenDoc): the model's XML, an SVG diagram per unit,
// index.html through the XSL template, and the stylesheet beside it.
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Borland.Together.Core;
using Borland.Together.OpenAPI3.IDECore.Output;
using Borland.Together.OpenAPI3.Model.Elements;

namespace Borland.Together.GenDoc
{
    public class GenDocOptioner
    {
        public GenDocOptioner(Entity root)
        {
            Root = root;
        }

        internal Entity Root { get; private set; }
        public string OutputFolder { get; set; }
        public string XSLTransformation { get; set; }
        public string CSSPath { get; set; }
        public bool GenerateImages { get; set; }
        public bool Navigation { get; set; }
        public bool LaunchViewer { get; set; }
    }

    /// <summary>Reports the generator's progress to the IDE's output pane.</summary>
    public class GenDocTracer
    {
        internal void Trace(string text)
        {
            ((IIdeOutput)TogetherCore.GetServiceProvider().GetService(typeof(IIdeOutput))).DefaultPane.OutputText(text);
        }
    }

    public class DocGenerator
    {
        private readonly GenDocOptioner options;
        private readonly GenDocTracer tracer;
        private readonly XmlDocument model = new XmlDocument();

        public DocGenerator(GenDocOptioner optioner, GenDocTracer tracer)
        {
            this.options = optioner;
            this.tracer = tracer;
        }

        /// <summary>Builds the XML of the root entity: project, units, classes and their ancestors.</summary>
        public void GenerateDocumnetation()
        {
            tracer.Trace("Documenting project " + options.Root.getPropertyValue("$name"));
            model.AppendChild(toXml(options.Root));
        }

        private XmlElement toXml(Entity entity)
        {
            XmlElement e = model.CreateElement(entity.getPropertyValue("$metaclass").ToLowerInvariant());
            e.SetAttribute("name", entity.getPropertyValue("$name"));
            if (entity.getPropertyValue("$ancestor") != null)
                e.SetAttribute("ancestor", entity.getPropertyValue("$ancestor"));
            if (entity.getPropertyValue("$metaclass") == "Package")
                tracer.Trace("Unit " + entity.getPropertyValue("$name"));
            foreach (Entity child in entity.Children)
                e.AppendChild(toXml(child));
            return e;
        }

        /// <summary>Writes a class diagram per unit: a box per class, named with its ancestor.</summary>
        public void GenerateImages()
        {
            foreach (XmlElement unit in model.SelectNodes("/project/package"))
            {
                tracer.Trace("Diagram " + unit.GetAttribute("name") + ".svg");
                XmlNodeList classes = unit.SelectNodes("class");
                using (XmlWriter svg = XmlWriter.Create(Path.Combine(options.OutputFolder, unit.GetAttribute("name") + ".svg"), new XmlWriterSettings { Indent = true }))
                {
                    svg.WriteStartElement("svg", "http://www.w3.org/2000/svg");
                    svg.WriteAttributeString("width", "240");
                    svg.WriteAttributeString("height", (20 + 70 * classes.Count).ToString());
                    int y = 10;
                    foreach (XmlElement c in classes)
                    {
                        svg.WriteStartElement("rect");
                        svg.WriteAttributeString("x", "10");
                        svg.WriteAttributeString("y", y.ToString());
                        svg.WriteAttributeString("width", "220");
                        svg.WriteAttributeString("height", "50");
                        svg.WriteAttributeString("fill", "#ffffe0");
                        svg.WriteAttributeString("stroke", "black");
                        svg.WriteEndElement();
                        svg.WriteStartElement("text");
                        svg.WriteAttributeString("x", "20");
                        svg.WriteAttributeString("y", (y + 30).ToString());
                        svg.WriteString(c.GetAttribute("name") + " : " + c.GetAttribute("ancestor"));
                        svg.WriteEndElement();
                        y += 70;
                    }
                    svg.WriteEndElement();
                }
            }
        }

        /// <summary>Writes index.html with the XSL template, given the Navigation and GenerateImages settings.</summary>
        public void doXslTransformation()
        {
            tracer.Trace("Writing index.html");
            XslCompiledTransform xsl = new XslCompiledTransform();
            using (XmlReader template = XmlReader.Create(File.OpenRead(options.XSLTransformation)))
                xsl.Load(template);
            XsltArgumentList arguments = new XsltArgumentList();
            arguments.AddParam("Navigation", "", options.Navigation);
            arguments.AddParam("GenerateImages", "", options.GenerateImages);
            using (Stream html = File.Create(Path.Combine(options.OutputFolder, "index.html")))
                xsl.Transform(model, arguments, html);
        }

        /// <summary>Copies the stylesheet beside index.html.</summary>
        public void Finish()
        {
            File.Copy(options.CSSPath, Path.Combine(options.OutputFolder, "stylesheet.css"), true);
        }
    }
}
