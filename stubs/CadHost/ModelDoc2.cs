// Stand-in for the CAD host's interop (SolidWorks.Interop.sldworks): a document read from a
// small JSON model file (see ModelFile.cs), its configurations, custom properties, mass
// properties, material and child components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class ModelDoc2
    {
        private readonly ModelFile fFile;
        private readonly string fFolder;
        private readonly string fPathName;
        private List<Component> fComponents;

        internal ModelDoc2(ModelFile pFile, string pFolder)
        {
            fFile = pFile;
            fFolder = pFolder;
            // A model without a path is a new document not yet saved, whose path is empty.
            fPathName = pFile.Path == null ? "" : Path.Combine(pFolder, pFile.Path);
            FeatureManager = new FeatureManager(this);
        }

        internal static ModelDoc2 Load(string pModelFile)
        {
            ModelFile lFile = ModelFile.Read(pModelFile);
            return Create(lFile, Path.GetDirectoryName(pModelFile));
        }

        private static ModelDoc2 Create(ModelFile pFile, string pFolder)
        {
            if ((pFile.Path ?? "").EndsWith(".SLDASM", StringComparison.OrdinalIgnoreCase))
                return new AssemblyDoc(pFile, pFolder);
            return new ModelDoc2(pFile, pFolder);
        }

        public FeatureManager FeatureManager { get; }

        public string GetPathName()
        {
            return fPathName;
        }

        /// <summary>The configuration the file names as active, else its first one, else null.</summary>
        public object GetActiveConfiguration()
        {
            ModelFile.ConfigurationEntry lEntry = FindConfiguration(fFile.ActiveConfiguration) ?? fFile.Configurations.FirstOrDefault();
            return lEntry == null ? null : new Configuration(lEntry.Name);
        }

        /// <summary>The value of a custom property of a configuration, or null when there is none.</summary>
        public string GetCustomProperty(string pConfigName, string pPropertyName)
        {
            ModelFile.ConfigurationEntry lEntry = FindConfiguration(pConfigName);
            string lValue;
            if (lEntry != null && lEntry.CustomProperties != null && lEntry.CustomProperties.TryGetValue(pPropertyName, out lValue))
                return lValue;
            return null;
        }

        /// <summary>The configuration's material, else the model's, else null.</summary>
        public string GetMaterialName(string pConfigName)
        {
            ModelFile.ConfigurationEntry lEntry = FindConfiguration(pConfigName);
            return (lEntry != null && lEntry.Material != null) ? lEntry.Material : fFile.Material;
        }

        /// <summary>Mass in kg; an assembly without its own value adds up its visible components.</summary>
        public double Mass
        {
            get { return fFile.Mass ?? Components.Where(c => !c.Hidden).Sum(c => c.Model.Mass); }
        }

        /// <summary>Volume in m³, summed like Mass.</summary>
        public double Volume
        {
            get { return fFile.Volume ?? Components.Where(c => !c.Hidden).Sum(c => c.Model.Volume); }
        }

        /// <summary>Surface area in m², summed like Mass.</summary>
        public double SurfaceArea
        {
            get { return fFile.Area ?? Components.Where(c => !c.Hidden).Sum(c => c.Model.SurfaceArea); }
        }

        /// <summary>The child components; a child given by file name is read here the first time.</summary>
        internal List<Component> Components
        {
            get
            {
                if (fComponents == null)
                {
                    List<Component> lComponents = new List<Component>();
                    foreach (ModelFile.ComponentEntry lEntry in fFile.Components)
                    {
                        ModelDoc2 lModel;
                        if (lEntry.File != null)
                            lModel = Load(Path.Combine(fFolder, lEntry.File));
                        else if (lEntry.Model != null)
                            lModel = Create(lEntry.Model, fFolder);
                        else
                            throw new InvalidDataException("Component without File or Model in " + fPathName);

                        string lConfigName = lEntry.Configuration ?? ((Configuration)lModel.GetActiveConfiguration())?.Name;
                        lComponents.Add(new Component(lModel, lConfigName, lEntry.Hidden));
                    }
                    fComponents = lComponents;
                }
                return fComponents;
            }
        }

        private ModelFile.ConfigurationEntry FindConfiguration(string pName)
        {
            return fFile.Configurations.FirstOrDefault(c => string.Equals(c.Name, pName, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>An assembly document: a model whose path ends in .SLDASM.</summary>
    public class AssemblyDoc : ModelDoc2
    {
        internal AssemblyDoc(ModelFile pFile, string pFolder)
            : base(pFile, pFolder)
        {
        }

        /// <summary>
        /// Reads every child model file of the assembly and its sub-assemblies now, so a missing
        /// file fails here. Returns 0 on success.
        /// </summary>
        public int ResolveAllLightWeightComponents(bool WarnUser)
        {
            Resolve(this);
            return 0;
        }

        private static void Resolve(ModelDoc2 pModel)
        {
            foreach (Component lComponent in pModel.Components)
                Resolve(lComponent.Model);
        }
    }

    /// <summary>One use of a model inside an assembly.</summary>
    internal class Component
    {
        public Component(ModelDoc2 pModel, string pConfigurationName, bool pHidden)
        {
            Model = pModel;
            ConfigurationName = pConfigurationName;
            Hidden = pHidden;
        }

        public ModelDoc2 Model { get; }
        public string ConfigurationName { get; }
        public bool Hidden { get; }
    }

    public class Configuration
    {
        internal Configuration(string pName)
        {
            Name = pName;
        }

        public string Name { get; }
    }
}
