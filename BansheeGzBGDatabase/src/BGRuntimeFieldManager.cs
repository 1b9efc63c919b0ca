/*
 * Picks the runtime editor used to draw a table cell for a given field type. On first use the
 * registry scans every subtype of the abstract manager and creates one instance of each that
 * carries a BGFieldManagerAttribute with a field type. GetManager hands out a new instance of the
 * registered type per request, or a label-drawing default when none is registered or creation
 * fails. Reset empties the registry so the next lookup scans again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    //manager to work with spacial types of fields in the table in runtime editor
    public abstract class BGRuntimeFieldManager : ICloneable
    {
        public abstract void Edit(BGFieldCellContext context);

        private static readonly Dictionary<Type, BGRuntimeFieldManager> type2Manager = new Dictionary<Type, BGRuntimeFieldManager>();


        private static Dictionary<Type, BGRuntimeFieldManager> Type2Manager
        {
            get
            {
                // A non-empty map counts as built; if the scan registers nothing, it runs again on
                // every access.
                if (type2Manager.Count != 0) return type2Manager;

                foreach (var subType in BGUtil.GetAllSubTypes(typeof(BGRuntimeFieldManager)))
                {
                    var attribute = BGRuntimeUtility.GetAttribute<BGFieldManagerAttribute>(subType);
                    if (attribute == null) continue;
                    if (attribute.FieldType == null) continue;
                    // When two subtypes name the same field type, the one scanned later replaces
                    // the earlier one.
                    type2Manager[attribute.FieldType] = (BGRuntimeFieldManager) Activator.CreateInstance(subType);
                }

                return type2Manager;
            }
        }

        public static BGRuntimeFieldManager GetManager(Type fieldType)
        {
            var res = BGUtil.Get(Type2Manager, fieldType);
            if (res == null) return new BGRuntimeFieldManagerDefault();

            try
            {
                // The registered instance stays a template and callers get a new object, so state
                // kept on a manager is not shared with the template.
                res = (BGRuntimeFieldManager) res.Clone();
            }
            catch (Exception e)
            {
                Debug.Log("Can not create a manager " + res.GetType());
                Debug.LogException(e);
                return new BGRuntimeFieldManagerDefault();
            }

            return res;
        }

        public object Clone()
        {
            // Creates a new instance of the runtime type through its parameterless constructor; no
            // field values are carried over.
            return Activator.CreateInstance(GetType());
        }


        public static void Reset()
        {
            type2Manager.Clear();
        }


        public class BGRuntimeFieldManagerDefault : BGRuntimeFieldManager
        {
            public override void Edit(BGFieldCellContext context)
            {
                var value = context.field.GetValue(context.entity.Index);
                context.styles[0] = context.DefaultCellStyle;
                // A true result from the pre-processor means it handled the cell, so neither the
                // label nor the post-processor runs.
                if (BGRuntimeEntitiesTableCustomProcessor.PreProcess(context)) return;
                GUILayout.Label(value == null ? "null" : value.ToString(), context.styles[0], context.options);
                BGRuntimeEntitiesTableCustomProcessor.PostProcess(context);
            }
        }


        public class BGFieldManagerAttribute : Attribute
        {
            public Type FieldType { get; set; }
        }
    }
}
