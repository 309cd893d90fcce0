/*
 * Records usage counts of item templates by id and moves them between saved session settings and a
 * loaded data model. MUTHelper copies stored counts onto matching templates after loading. It
 * later rebuilds the list from every template with a positive counter, replacing the settings'
 * collection. MUTItemCollection clones deeply and can sort itself by count, highest first.
 */
namespace DevExpress.Projects.SyriVio {
    using System;
    using System.Collections.Generic;
    
    public class MUTItem : ICloneable {
        public MUTItem(int id, int count) {
            this.Id = id;
            this.Count = count;
        }

        public int Id { get; private set; }
        public int Count { get; private set; }

        public override bool Equals(object obj) {
            MUTItem item = obj as MUTItem;
            if (item == null)
                return false;

            // Equality compares both fields by value; SessionSettings.Equals relies on this when
            // comparing lists element by element.
            return Id == item.Id && Count == item.Count;
        }
        public override int GetHashCode() {
            // Example: Id 5 and Count 3 hash to 6. Equal items always share a hash.
            return Id ^ Count;
        }

        object ICloneable.Clone() {
            return CloneCore();
        }
        public virtual MUTItem CloneCore() {
            return new MUTItem(Id, Count);
        }
    }

    public class MUTItemCollection : List<MUTItem>, ICloneable {
        protected class MUTComparer : IComparer<MUTItem> {
            public int Compare(MUTItem x, MUTItem y) {
                // The negated comparison sorts by descending Count, so counts 2, 7, 4 become 7, 4,
                // 2. List.Sort is unstable, so ties may change order.
                return -1 * x.Count.CompareTo(y.Count);
            }
        }

        public void SortCore() {
            this.Sort(new MUTComparer());
        }

        public virtual MUTItemCollection CloneCore() {
            MUTItemCollection res = new MUTItemCollection();
            foreach(MUTItem item in this) {
                res.Add(item.CloneCore());
            }
            return res;
        }

        object ICloneable.Clone() {
            return CloneCore();
        }
    }

    public static class MUTHelper {
        public static void SyncWithSessionSettings(TemplateDataModel dataModel, SessionSettings settings) {
            foreach(MUTItem mutItem in settings.MUTItems) {
                TemplateInfo template = dataModel.AllItemTemplates.FindTemplate(mutItem.Id);
                // Ids with no matching item template are skipped.
                if (template != null)
                    template.AssignCounter(mutItem.Count);
            }
        }
        public static void SyncWithDataModel(SessionSettings settings, TemplateDataModel dataModel) {
            MUTItemCollection newMutItems = new MUTItemCollection();
            foreach(TemplateInfo template in dataModel.AllItemTemplates) {
                // Templates with a zero or negative counter are left out, so they are not stored.
                if(template.Counter > 0) {
                    newMutItems.Add(new MUTItem(template.Id, template.Counter));
                }
            }
            settings.AssignMUT(newMutItems);
        }
    }
}
