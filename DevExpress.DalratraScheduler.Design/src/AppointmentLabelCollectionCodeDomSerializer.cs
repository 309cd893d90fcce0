/*
 * Generates designer code for a label collection. The serializer for the collection's base type
 * runs first and its statements are discarded. One Add(color, display name, menu caption) call per
 * label is then emitted on the expression from the serialization context. Deserialization goes to
 * the serializer registered for Component.
 */
#region #using Directives
using System;
using System.CodeDom;
using System.Drawing;
using System.ComponentModel;
using DevExpress.DalratraScheduler;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
#endregion

namespace DevExpress.DalratraScheduler.Design {
	#region AppointmentLabelCollectionCodeDomSerializer
	public class AppointmentLabelCollectionCodeDomSerializer : CodeDomSerializer {
		#region Deserialize
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			// Both arguments are required; a null in either throws before any serializer lookup.
			if (manager == null || codeObject == null)
				throw new ArgumentNullException();
			CodeDomSerializer baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
			if (baseClassSerializer == null)
				return null;
			return baseClassSerializer.Deserialize(manager, codeObject);
		}
		#endregion
		#region Serialize
		public override object Serialize(IDesignerSerializationManager manager, object value) {
			CodeDomSerializer baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(AppointmentLabelCollection).BaseType, typeof(CodeDomSerializer));
			object match = baseClassSerializer.Serialize(manager, value);
			AppointmentLabelCollection labelStorage = value as AppointmentLabelCollection;
			// Non-collection values and non-statement results pass through unchanged.
			if (labelStorage == null)
				return match;
			if (!(match is CodeStatementCollection))
				return match;
			// The current context object is cast to ExpressionContext; its expression refers to
			// the collection and becomes the target of every Add call.
			CodeExpression storageCode = ((ExpressionContext)manager.Context.Current).Expression;
			if (storageCode == null)
				return match;
			CodeStatementCollection matches = match as CodeStatementCollection;
			// Clearing leaves only the Add calls, so a collection of two labels yields exactly two
			// statements.
			matches.Clear();
			CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(typeof(Color), typeof(CodeDomSerializer));
			foreach (AppointmentLabel label in labelStorage) {
				Color labelColor = label.Color;
				CodeExpression colorExpression = serializer.Serialize(manager, labelColor) as CodeExpression;
				CodeExpression invoke = new CodeMethodInvokeExpression(storageCode, 
					"Add", 
					new CodeExpression[]{
						colorExpression,
						new CodePrimitiveExpression(label.DisplayName),
						new CodePrimitiveExpression(label.MenuCaption)});
				if (invoke == null)
					return match;
				matches.Add(invoke);
			}
			return match;
		}
		#endregion
	}
	#endregion
}
