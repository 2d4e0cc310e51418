/*
 * Models a selectable configuration group where Equals and GetHashCode match by Id, but IsEqualTo
 * and the not-assigned check match by Name.
 */
using Ac.Mui;
using MideLia.Common.Model;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public class ConfigurationGroupItem : DisplayModel {
        public ConfigurationGroupItem() {
        }

        public ConfigurationGroupItem(string id, string name) :
            base(id, name) {
        }

        public bool IsEqualTo(ConfigurationGroupItem other) {
            return Name == other.Name;
        }

        public static ConfigurationGroupItem GetNotAssignedItem() {
            return new ConfigurationGroupItem("-1", Localization.GetString("labelNotAssigned"));
        }

        public bool IsValidConfigurationGroup() {
            // Because the check compares names, any item named with the localized not-assigned
            // label counts as invalid, whatever its Id.
            return !IsEqualTo(GetNotAssignedItem());
        }

        public override bool Equals(object obj) {
            var c1 = obj as ConfigurationGroupItem;

            if (c1 == null)
                return false;

            return Id == c1.Id;
        }

        public override int GetHashCode() {
            // Hashes only Id, matching Equals.
            return Id.GetHashCode();
        }
    }
}
