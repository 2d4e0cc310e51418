/*
 * Converts custom join configurations between the view-model form (CustomJoinVm) and the typed
 * form (CustomConnectionBaseBase), whose items pair each join item with a SerializedTypeByDepth.
 * The two ConvertToWithTypes overloads copy the name, the GUID and a new identity. If any item
 * lacks a type, they take a beam type (Rotate90 false) and a platform type (Rotate90 true) from a
 * second connection and put copies of them on every item. ConvertToTypeConfiguration goes the
 * other way and refreshes each type against the current document first. Join items are shared with
 * the source, so each conversion also changes its input.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.ElementExtentions.StorageClasses;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionToConnectionWithTypesConverter
    {
        /// <summary>
        /// A null from yields an empty CustomConnectionBaseBase holding only its defaults. The
        /// wrapper items keep the same ItemInJoinVm objects as from.Items, so the type assignment
        /// further down also writes into the source view model.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase lookupTypesFrom)
        {
            CustomConnectionBaseBase to = new CustomConnectionBaseBase();
            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                to.Items = new ObservableCollectionEx<CustomJoinItemWithType>();
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
                // Set when at least one item had no type; the lookup step below runs only in that
                // case.
                bool withFreeType = false;
                foreach (var item in from.Items)
                {
                    if (item.TypeDefinition != null)
                    {
                        // The existing type object is shared between the source item and the
                        // wrapper, not copied here.
                        to.Items.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = item,
                            TypeDefinition = item.TypeDefinition
                        });
                    }
                    else
                    {
                        // An empty placeholder type, which the lookup step below replaces whenever
                        // a lookup source is given.
                        to.Items.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = item,
                            TypeDefinition = new SerializedTypeByDepth()

                        });
                        withFreeType = true;
                    }

                }

                //Lookup Types from...
                if (lookupTypesFrom != null & withFreeType == true)
                {
                    // Both operands of the & are evaluated; the lookup needs a non-null source and
                    // at least one untyped item. The first typed non-rotated item supplies the
                    // beam type, and the first typed Rotate90 item supplies the platform type.
                    SerializedTypeByDepth typeBeam = lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == false && x.TypeDefinition != null)
                                                                    .Select(x => x.TypeDefinition)
                                                                    .FirstOrDefault();

                    SerializedTypeByDepth typePlatform = lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == true && x.TypeDefinition != null)
                                                                    .Select(x => x.TypeDefinition)
                                                                    .FirstOrDefault();

                    // Each missing kind borrows a copy of the other. Example: if the source has
                    // only a platform type P, typePlatform is P and typeBeam becomes a copy of P;
                    // if the source has neither, both end up as copies of an empty type.
                    if (typePlatform == null)
                    {
                        if (typeBeam != null)
                        {
                            typePlatform = new SerializedTypeByDepth(typeBeam);
                        }
                        else
                        {
                            typePlatform = new SerializedTypeByDepth();
                        }
                    }
                    if (typeBeam == null)
                    {
                        typeBeam = new SerializedTypeByDepth(typePlatform);
                    }

                    // Every item is retyped here, including items that already had a type, and
                    // each item gets its own copy so no two items share one instance.
                    foreach (var item in to.Items)
                    {
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            //assign type for platform
                            item.TypeDefinition = new SerializedTypeByDepth(typePlatform);
                            // The type is also written into the join item itself, which is the
                            // same object held in from.Items.
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(typePlatform);
                        }
                        else
                        {
                            //assign type for beam
                            item.TypeDefinition = new SerializedTypeByDepth(typeBeam);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(typeBeam);
                        }
                    }
                }

            }
            return to;
        }
        /// <summary>
        /// Follows the same flow as the overload above but starts from an already typed connection.
        /// allAvailableTypes is read only when the lookup source has neither a beam nor a platform
        /// type, and it must be non-null in that case.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomConnectionBaseBase from, CustomConnectionBaseBase lookupTypesFrom, List<KeyValue> allAvailableTypes)
        {
            CustomConnectionBaseBase to = new CustomConnectionBaseBase();
            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                to.Items = new ObservableCollectionEx<CustomJoinItemWithType>();
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
                bool withFreeType = false;
                foreach (var item in from.Items)
                {
                    if (item.JoinItemDefinition.TypeDefinition != null)
                    {
                        to.Items.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = item.JoinItemDefinition,
                            TypeDefinition = item.JoinItemDefinition.TypeDefinition
                        });
                    }
                    else
                    {
                        // The wrapper is built from the whole source item; its missing type is
                        // filled by the lookup below when a lookup source is given.
                        to.Items.Add(new CustomJoinItemWithType(item));
                        withFreeType = true;
                    }

                }

                //Lookup Types from...
                if (lookupTypesFrom != null & withFreeType == true)
                {
                    SerializedTypeByDepth typeBeam = lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == false && x.TypeDefinition != null)
                                                                    .Select(x => x.TypeDefinition)
                                                                    .FirstOrDefault();

                    SerializedTypeByDepth typePlatform = lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == true && x.TypeDefinition != null)
                                                                    .Select(x => x.TypeDefinition)
                                                                    .FirstOrDefault();

                    if (typePlatform == null)
                    {
                        if (typeBeam != null)
                        {
                            //u kolonu uvek stavi beam ili ako ga nema onda prvi raspoloziv tip
                            typePlatform = new SerializedTypeByDepth(typeBeam);
                        }
                        else
                        {
                            // With no type to borrow, the platform type takes the key of the first
                            // available type as its TypeUID; an empty list leaves the new type as
                            // constructed.
                            typePlatform = new SerializedTypeByDepth();
                            KeyValue prepare = allAvailableTypes.FirstOrDefault();
                            if (prepare != null)
                            {
                                typePlatform.TypeUID = prepare.Key;
                            }
                        }
                    }
                    if (typeBeam == null)
                    {
                        typeBeam = new SerializedTypeByDepth(typePlatform);
                    }

                    foreach (var item in to.Items)
                    {
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            //assign type for platform
                            item.TypeDefinition = new SerializedTypeByDepth(typePlatform);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(typePlatform);
                        }
                        else
                        {
                            //assign type for beam
                            item.TypeDefinition = new SerializedTypeByDepth(typeBeam);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(typeBeam);
                        }
                    }
                }

            }
            return to;
        }
        /// <summary>
        /// Rebuilds a view model from a typed connection. Every item must carry a non-null
        /// TypeDefinition, because UpdateTypeInfo is called on it against
        /// GLOBAL_SETTINGS.DocumentStatic before the type is copied into the join item. The join
        /// items added to the result are the source's own objects, so the source changes as well.
        /// </summary>
        public static CustomJoinVm ConvertToTypeConfiguration(CustomConnectionBaseBase from)
        {
            CustomJoinVm to = new CustomJoinVm();
            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                to.Items = new ObservableCollectionEx<ItemInJoinVm>();
                foreach (var item in from.Items)
                {
                    item.TypeDefinition.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic, false);
                    item.JoinItemDefinition.TypeDefinition = item.TypeDefinition;
                    to.Items.Add(item.JoinItemDefinition);
                }
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
            }
            return to;
        }


    }
}
