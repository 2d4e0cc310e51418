/*
 * Holds an ordered list of serialized framing types, one per layer, in generic and non-generic
 * forms. Each form pushes rule-parameter values into its items using 1-based numbers and reads an
 * item's 180-degree rotation by that same number.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes

{
    public class LayeredTypes<T> where T : SerializedType
    {
        #region Properties

        List<T> types = new List<T>();

        public List<T> Types { get => types; set => types = value; }

        #endregion Properties

        #region Constructors

        public LayeredTypes()
        { }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Items are numbered from index upward, one per item: with index 3 and two items, they
        /// read parameter sets 3 and 4. An exception in one item stops the loop, and the items
        /// before it keep their new values.
        /// </summary>
        internal void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, Document doc, int index = 1)
        {
            try
            {


                if (Types != null)
                {




                    foreach (var item in Types)
                    {

                        item.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);


                        index = index + 1;
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// index is 1-based, so GetRotate(1) reads Types[0]. An index out of range, a null list or
        /// a null item gives false.
        /// </summary>
        public bool GetRotate(int index)
        {
            try
            {
                return (Types[index - 1].Rotate180);
            }
            catch
            {
            }
            return false;
        }

        #endregion Methods
    }




    /// <summary>
    /// Non-generic form of the list. Its update always numbers items from 1, and Types holds the
    /// SerializedType base type.
    /// </summary>
    public class LayeredTypes
    {
        #region Properties

        List<SerializedType> types = new List<SerializedType>();

        public List<SerializedType> Types { get => types; set => types = value; }

        #endregion Properties

        #region Constructors

        public LayeredTypes()
        { }
        #endregion Constructors

        #region Methods

        internal void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, Document doc)
        {
            try
            {


                if (Types != null)
                {

                    // Numbering starts at 1 to match the parameter name suffixes that
                    // SerializedType.UpdateFromRuleParameters looks up.
                    int i = 1;


                    foreach (var item in Types)
                    {

                        item.UpdateFromRuleParameters(ruleParameters, groupName, i, doc);

                        i = i + 1;
                    }
                }

            }
            catch
            {

            }
        }

        public bool GetRotate(int index)
        {
            try
            {
                return (Types[index - 1].Rotate180);
            }
            catch
            {
            }
            return false;
        }

        #endregion Methods
    }
}
