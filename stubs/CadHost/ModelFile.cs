// Stand-in for the CAD host's document files: the JSON model file the stand-in opens.
// {
//   "Path": "Konveyor.SLDASM",              document path, relative to this file's folder; none for a new, unsaved document
//   "ActiveConfiguration": "Default",
//   "Configurations": [ { "Name": "Default", "Material": null,
//                         "CustomProperties": { "StokKodu": "MAMUL-001" } } ],
//   "Mass": 12.5, "Volume": 0.0016, "Area": 1.2,  kg, m³, m²; an assembly may leave them out
//   "Material": "HAMMADDE-ST37",
//   "Components": [ { "File": "Sase.SLDASM.json", "Configuration": null, "Hidden": false },
//                   { "Model": { ...an inline model file... }, "Hidden": true } ]
// }
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SolidWorks.Interop.sldworks
{
    internal class ModelFile
    {
        public string Path { get; set; }
        public string ActiveConfiguration { get; set; }
        public List<ConfigurationEntry> Configurations { get; set; } = new List<ConfigurationEntry>();
        public double? Mass { get; set; }
        public double? Volume { get; set; }
        public double? Area { get; set; }
        public string Material { get; set; }
        public List<ComponentEntry> Components { get; set; } = new List<ComponentEntry>();

        public static ModelFile Read(string pFileName)
        {
            return JsonConvert.DeserializeObject<ModelFile>(File.ReadAllText(pFileName));
        }

        public class ConfigurationEntry
        {
            public string Name { get; set; }
            public string Material { get; set; }
            public Dictionary<string, string> CustomProperties { get; set; } = new Dictionary<string, string>();
        }

        public class ComponentEntry
        {
            public string File { get; set; }
            public ModelFile Model { get; set; }
            public string Configuration { get; set; }
            public bool Hidden { get; set; }
        }
    }
}
