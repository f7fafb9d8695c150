using System.Collections.Generic;
using System.Xml;
using ActivationStatus;
using Content;
using Documents;
using ItemNames;
using Metadata;

namespace CategoryProperties
{
    /// <summary>
    /// A category's property template from the open platform, and an item's attributes read
    /// against it.
    /// </summary>
    internal class ItemService
    {
        /// <summary>
        /// One section per property (Id pid, Caption name, Summary "input" or "enum"), its runs
        /// the values (Text name, Language vid). An empty document when the call fails.
        /// </summary>
        internal Document GetPropertyTemplate(string cid)
        {
            Document document = new Document();
            List<string[]> parameters = new List<string[]>();
            parameters.Add(new string[] { "cid", cid });
            parameters.Add(new string[] { "fields", "pid,name,is_input_prop,prop_values" });
            ActivationInfo reply = telraRen.Cta.OpenPlatformClient.Call("taobao.itemprops.get", parameters);
            if (reply.k53uJmbdhq != 1)
            {
                return document;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(reply.aEXuW0LsOg);
                foreach (XmlNode prop in xml.SelectNodes("//item_prop"))
                {
                    ContentSection section = new ContentSection();
                    section.Id = ChildText(prop, "pid");
                    section.Caption = ChildText(prop, "name");
                    section.Summary = ChildText(prop, "is_input_prop") == "true" ? "input" : "enum";
                    foreach (XmlNode value in prop.SelectNodes("prop_values/prop_value"))
                    {
                        TextRun run = new TextRun();
                        run.Language = ChildText(value, "vid");
                        run.Text = ChildText(value, "name");
                        section.Runs.Add(run);
                    }
                    document.Blocks.Add(section);
                }
            }
            catch (XmlException)
            {
            }
            return document;
        }

        /// <summary>
        /// Attributes {name, value} whose property and value are in the template give "pid:vid;"
        /// (宝贝属性); those of an input property give their pids "a,b" (用户输入ID串) and their
        /// values "x,y" (用户输入名-值对).
        /// </summary>
        internal PageMetadata MatchAttributes(Document template, List<string[]> attributes)
        {
            PageMetadata result = new PageMetadata();
            List<string> inputIds = new List<string>();
            List<string> inputValues = new List<string>();
            foreach (string[] attribute in attributes)
            {
                foreach (ContentSection section in template.Blocks)
                {
                    if (section.Caption != attribute[0])
                    {
                        continue;
                    }
                    if (section.Summary == "input")
                    {
                        inputIds.Add(section.Id);
                        inputValues.Add(attribute[1]);
                    }
                    else
                    {
                        foreach (TextRun run in section.Runs)
                        {
                            if (run.Text == attribute[1])
                            {
                                result.PrimaryText += section.Id + ":" + run.Language + ";";
                                break;
                            }
                        }
                    }
                    break;
                }
            }
            result.SecondaryText = string.Join(",", inputIds.ToArray());
            result.TertiaryText = string.Join(",", inputValues.ToArray());
            return result;
        }

        private static string ChildText(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null ? "" : child.InnerText;
        }
    }
}
