// Stand-in for the CAD host's interop (SolidWorks.Interop.sldworks): the feature tree of a
// document, reduced to the document's node and one node per child component.
using System.Collections.Generic;
using System.IO;

namespace SolidWorks.Interop.sldworks
{
    public class FeatureManager
    {
        private readonly ModelDoc2 fModel;

        internal FeatureManager(ModelDoc2 pModel)
        {
            fModel = pModel;
        }

        /// <summary>The document's own node, in its active configuration; its children are the components.</summary>
        public object GetFeatureTreeRootItem()
        {
            return new TreeControlItem(fModel, ((Configuration)fModel.GetActiveConfiguration())?.Name, false);
        }
    }

    public class TreeControlItem
    {
        private List<TreeControlItem> fChildren;

        internal TreeControlItem(ModelDoc2 pModel, string pConfigurationName, bool pHidden)
        {
            Model = pModel;
            ConfigurationName = pConfigurationName;
            Hidden = pHidden;
        }

        /// <summary>The node's text: the model's file name without extension.</summary>
        public string Text
        {
            get { return Path.GetFileNameWithoutExtension(Model.GetPathName()); }
        }

        /// <summary>The document of the component (or of the root).</summary>
        public ModelDoc2 Model { get; }

        /// <summary>The configuration the component uses.</summary>
        public string ConfigurationName { get; }

        /// <summary>True for a component hidden in the assembly.</summary>
        public bool Hidden { get; }

        /// <summary>One node per component of the node's model, in file order.</summary>
        public List<TreeControlItem> Children
        {
            get
            {
                if (fChildren == null)
                {
                    fChildren = new List<TreeControlItem>();
                    foreach (Component lComponent in Model.Components)
                        fChildren.Add(new TreeControlItem(lComponent.Model, lComponent.ConfigurationName, lComponent.Hidden));
                }
                return fChildren;
            }
        }
    }
}
