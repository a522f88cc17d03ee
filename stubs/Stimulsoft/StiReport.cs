// Stand-in for Stimulsoft Reports' StiReport, not the real product: a report is a plain XML document
// <Report Alias="..."><DataSource Name="..."><Column Name="..." /></DataSource></Report>.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Stimulsoft.Report
{
    public class StiReport
    {
        public string ReportAlias { get; set; } = "Report";

        public StiDictionary Dictionary { get; } = new StiDictionary();

        public void Load(Stream stream)
        {
            XElement root = XElement.Load(stream);
            ReportAlias = (string)root.Attribute("Alias");
            Dictionary.DataSources.Clear();
            foreach (XElement source in root.Elements("DataSource"))
                Dictionary.DataSources[(string)source.Attribute("Name")] = source.Elements("Column").Select(c => (string)c.Attribute("Name")).ToArray();
        }

        public void Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                Load(stream);
        }

        public void RegData(DataSet dataSet)
        {
            Dictionary.DataSet = dataSet;
        }

        public byte[] SaveToByteArray()
        {
            XElement root = new XElement("Report", new XAttribute("Alias", ReportAlias ?? ""),
                Dictionary.DataSources.Select(s => new XElement("DataSource", new XAttribute("Name", s.Key),
                    s.Value.Select(c => new XElement("Column", new XAttribute("Name", c))))));
            MemoryStream stream = new MemoryStream();
            root.Save(stream);
            return stream.ToArray();
        }
    }

    public class StiDictionary
    {
        public DataSet DataSet { get; set; }

        public Dictionary<string, string[]> DataSources { get; } = new Dictionary<string, string[]>();

        public void Synchronize()
        {
            foreach (DataTable table in DataSet.Tables)
                DataSources[table.TableName] = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
        }
    }
}
