/*
 * Generates designer code for a status collection. The serializer for the collection's base type
 * runs first and its statements are discarded. One Add(type, display name, menu caption, color)
 * call per status is then emitted on the expression from the serialization context.
 * Deserialization goes to the serializer registered for Component.
 */
#region #using Directives
using System;
using System.CodeDom;
using System.Drawing;
using System.ComponentModel;
using DevExpress.DalratraScheduler;
using System.ComponentModel.Design.Serialization;
using DevExpress.DalratraScheduler.Internal;
#endregion

namespace DevExpress.DalratraScheduler.Design {
	#region AppointmentStatusCollectionCodeDomSerializer
	public class AppointmentStatusCollectionCodeDomSerializer : CodeDomSerializer {
		#region Deserialize
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			// Both arguments are required; either being null throws before any lookup.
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
			CodeDomSerializer baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(AppointmentStatusCollection).BaseType, typeof(CodeDomSerializer));
			object match = baseClassSerializer.Serialize(manager, value);
			AppointmentStatusCollection statusStorage = value as AppointmentStatusCollection;
			if (statusStorage == null)
				return match;
			if (!(match is CodeStatementCollection))
				return match;
			// The current context object is cast to ExpressionContext; its expression names the
			// collection and is the target of each Add call.
			CodeExpression storageCode = ((ExpressionContext)manager.Context.Current).Expression;
			if (storageCode == null)
				return match;
			CodeStatementCollection matches = match as CodeStatementCollection;
			// Clearing leaves only the generated Add calls, one per status.
			matches.Clear();
			CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(typeof(Color), typeof(CodeDomSerializer));
			foreach (AppointmentStatus status in statusStorage) {
				// The status type is written as a field reference on AppointmentStatusType named
				// by the value's ToString text.
				CodeExpression statusTypeExpression = new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(AppointmentStatusType)), status.Type.ToString());
				// The helper derives one Color from the type and brush so it can be emitted
				// through the Color serializer.
				Color statusColor = SchedulerBrushHelper.GetColorFromAppointmentStatusType(status.Type, status.Brush);
				CodeExpression statusColorExpression = serializer.Serialize(manager, statusColor) as CodeExpression;
				CodeExpression invoke = new CodeMethodInvokeExpression(storageCode,
					"Add",
					new CodeExpression[]{
						statusTypeExpression,
						new CodePrimitiveExpression(status.DisplayName),
						new CodePrimitiveExpression(status.MenuCaption), 
						statusColorExpression});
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
