// Stand-in for the grid vendor's options base (DevExpress.ZenmeRix.Controls.Utils.Controls.BaseOptions)
// and the attributes 006's option classes put on their properties.
using System;

namespace DevExpress.ZenmeRix.Controls.Utils.Controls {
	public class BaseOptionChangedEventArgs : EventArgs {
		public BaseOptionChangedEventArgs(string name, object oldValue, object newValue) {
			Name = name; OldValue = oldValue; NewValue = newValue;
		}
		public string Name { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	/// <summary>
	/// Raises Changed for each option change; between BeginUpdate and the last EndUpdate the
	/// changes are held back and EndUpdate raises Changed once (Name null) for the whole batch.
	/// </summary>
	public class BaseOptions {
		int lockUpdate;
		public event EventHandler<BaseOptionChangedEventArgs> Changed;
		// BaseOptions holds no option values; each subclass copies its own after calling this.
		public virtual void Assign(BaseOptions options) { }
		public virtual void BeginUpdate() { lockUpdate++; }
		public virtual void EndUpdate() {
			if (--lockUpdate == 0) OnChanged(new BaseOptionChangedEventArgs(null, null, null));
		}
		protected virtual void OnChanged(BaseOptionChangedEventArgs e) {
			if (lockUpdate == 0 && Changed != null) Changed(this, e);
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public class DXDescriptionAttribute : Attribute {
		public DXDescriptionAttribute(string description) { Description = description; }
		public string Description { get; private set; }
	}
}

namespace DevExpress.ZenmeRix.Controls.Utils.Serializing {
	[AttributeUsage(AttributeTargets.Property)]
	public class DalratraSerializablePropertyAttribute : Attribute { }
}
