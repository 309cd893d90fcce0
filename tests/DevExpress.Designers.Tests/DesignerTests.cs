/*
 * Checks that the scheduler's label and status collection serializers write one Add call per item,
 * and that Assign copies filter options and raises Changed once. Serialize runs a serializer under
 * a designer serialization manager and turns the CodeDom statements it returns into C# text. Each
 * test compares that text after dropping carriage returns.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using DevExpress.DalratraScheduler;
using DevExpress.DalratraScheduler.Design;
using DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base;
using Microsoft.CSharp;
using Xunit;

public class DesignerTests {
	// Runs a 004 serializer through the framework's serialization manager and returns the C# it writes.
	// Mono's CodeDomSerializer lacks the attribute that names the framework's CodeDom provider, so it is added here.
	static string Serialize(CodeDomSerializer serializer, object collection) {
		IDesignerSerializationManager manager = new DesignerSerializationManager();
		// The provider class is fetched by its full name from the serializer's assembly and built
		// with nonPublic true, so a type and constructor that are not public can still be created.
		manager.AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
			typeof(CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider"), true));
		using (((DesignerSerializationManager)manager).CreateSession()) {
			// Names the collection as the variable items for the serializer to write against,
			// which is why each expected line begins with items.Add.
			manager.Context.Push(new ExpressionContext(new CodeVariableReferenceExpression("items"), collection.GetType(), null));
			var statements = (CodeStatementCollection)serializer.Serialize(manager, collection);
			var code = new StringWriter();
			foreach (CodeStatement statement in statements)
				new CSharpCodeProvider().GenerateCodeFromStatement(statement, code, new CodeGeneratorOptions());
			return code.ToString();
		}
	}

	[Fact]
	public void LabelSerializerWritesOneAddPerLabel() {
		var labels = new AppointmentLabelCollection();
		labels.Add(Color.Red, "Important", "&Important");
		labels.Add(Color.Green, "Personal", "&Personal");
		Assert.Equal("items.Add(System.Drawing.Color.Red, \"Important\", \"&Important\");\n" +
			"items.Add(System.Drawing.Color.Green, \"Personal\", \"&Personal\");\n",
			Serialize(new AppointmentLabelCollectionCodeDomSerializer(), labels).Replace("\r", ""));
	}

	[Fact]
	public void StatusSerializerWritesOneAddPerStatus() {
		var statuses = new AppointmentStatusCollection();
		statuses.Add(AppointmentStatusType.Busy, "Busy", "&Busy", Color.Blue);
		Assert.Equal("items.Add(DevExpress.DalratraScheduler.AppointmentStatusType.Busy, \"Busy\", \"&Busy\", System.Drawing.Color.Blue);\n",
			Serialize(new AppointmentStatusCollectionCodeDomSerializer(), statuses).Replace("\r", ""));
	}

	[Fact]
	public void AssignCopiesValuesAndRaisesChangedOnce() {
		var source = new ColumnViewOptionsFilter { MaxCheckedListItemCount = 50, AllowMRUFilterList = false, ColumnFilterPopupRowCount = 150 };
		var target = new ColumnViewOptionsFilter();
		int changes = 0;
		target.Changed += (s, e) => changes++;
		target.Assign(source);
		// One assertion checks the three copied values and the event count:
		// ColumnFilterPopupRowCount is expected to be 100 rather than the source's 150, and
		// Changed is expected to fire once for the whole Assign.
		Assert.Equal(new object[] { 50, false, 100, 1 }, new object[] { target.MaxCheckedListItemCount, target.AllowMRUFilterList, target.ColumnFilterPopupRowCount, changes });
	}
}
