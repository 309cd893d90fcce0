/*
 * Extends one grid view with a column-header context menu for conditional-format designers,
 * user-defined unbound columns, layout files, exports, print preview, font, frozen columns and
 * numeric display formats. Construction also applies fixed header styling, optional odd-row
 * colouring and per-column filter, read-only and summary settings. The menu handler records the
 * clicked column in gridColumn, and the click handlers and designer dialogs read that field later.
 * The layout handlers share one default layout file, named by the Layout argument, in a Default
 * folder next to the assembly, and the export handlers share one save dialog. Most handlers catch
 * every exception and pass it to LogWriter instead of rethrowing it.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Drawing;
using RMS.Global;
using RMS.Logs;
using System.Net.Mail;
using RMS.UI.Misc;
namespace RMS.UI.Master
{
    /// <summary>
    /// Attaches to one DalratraGrid view and adds a column header context menu for conditional
    /// formatting, custom columns, layouts, exports, font, freezing and number formats, and also
    /// applies fixed header styling and per-column filter and summary settings when constructed.
    /// </summary>
    public class ViewFormatDesigner
    {

        /// <summary>
        /// The view every handler works on. It is set once in the constructor and never replaced.
        /// </summary>
        protected DevExpress.DalratraGrid.Views.Grid.GridView gridView;
        /// <summary>
        /// The column whose header menu was opened last. It is assigned only after that menu is
        /// fully built, and the designers read it when a menu item is clicked. It stays null until
        /// a column menu has been shown.
        /// </summary>
        protected DevExpress.DalratraGrid.Columns.GridColumn gridColumn;
        /// <summary>
        /// Created on first use and then reused. Each time it opens it is pointed at the current
        /// view and column again.
        /// </summary>
        protected SimpleCondition simpleConditionDesigner;
        protected ExpressionContition expressionConditionDesigner;
        /// <summary>
        /// One open dialog and one save dialog serve every handler. Values such as FileName and
        /// DefaultExt therefore carry over from one call to the next.
        /// </summary>
        OpenFileDialog openFileDialog1;
        System.Windows.Forms.SaveFileDialog saveFileDialog1;
        string _Path;
        /// <summary>
        /// Base name of the default layout file; ".Xml" is appended and the file lives under Path.
        /// </summary>
        string DefLayout;
        public string Path
        {
            get
            {
                _Path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                _Path = _Path.Replace(@"file:\", "");
                _Path += @"\Default";
                if (!Directory.Exists(_Path))
                {
                    Directory.CreateDirectory(_Path);
                }
                return _Path;
            }
        }
        public ViewFormatDesigner() : this(null, null) { }
        /// <summary>
        /// Subscribes to the view's events, creates the shared dialogs, styles the header panel and
        /// runs filtermode. It does not load any layout; Loadlayout has to be called separately.
        /// </summary>
        public ViewFormatDesigner(DevExpress.DalratraGrid.Views.Grid.GridView view, string Layout)
        {
            gridView = view;
            DefLayout = Layout;
            this.gridView.PopupMenuShowing +=
                new DevExpress.DalratraGrid.Views.Grid.PopupMenuShowingEventHandler(gridView_PopupMenuShowing);
            this.gridView.StartSorting +=new EventHandler(gridView_StartSorting);
            saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

            // These flags make saved layouts include column options and appearance. The two column
            // reconciliation flags are set explicitly so that restoring a layout uses these
            // values.
            gridView.OptionsLayout.StoreAllOptions = true;
            gridView.OptionsLayout.StoreAppearance = true;
            gridView.OptionsLayout.Columns.StoreAllOptions = true;
            gridView.OptionsLayout.Columns.StoreAppearance = true;
            gridView.OptionsLayout.Columns.RemoveOldColumns = false;
            gridView.OptionsLayout.Columns.AddNewColumns = false;
            // Each Use* flag is needed for the matching header appearance value below to take
            // effect.
            gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            gridView.Appearance.HeaderPanel.Options.UseBackColor = true;
            gridView.Appearance.HeaderPanel.Options.UseFont = true;
            gridView.Appearance.HeaderPanel.Font = new Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            gridView.Appearance.HeaderPanel.BackColor = System.Drawing.Color.AliceBlue;
            gridView.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gridView.Appearance.HeaderPanel.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            gridView.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            // The parameter must be exactly the lowercase string "true"; any other value leaves
            // odd rows uncoloured.
            if (Variables.para["ODDEVENROW"] == "true")
            {
                gridView.Appearance.OddRow.BackColor = Color.FromArgb(176, 196, 222);
                gridView.Appearance.OddRow.Options.UseBackColor = true;
                gridView.OptionsView.EnableAppearanceOddRow = true;
            }
            // Runs once, so it only affects columns that exist now. Columns added later through
            // the menu do not get the checked-list filter, read-only state or group summary.
            this.filtermode();
        }

        /// <summary>
        /// Runs before each sort and overwrites the focused row handle with a fixed constant.
        /// </summary>
        void gridView_StartSorting(object sender, EventArgs e)
        {
            this.gridView.FocusedRowHandle = int.MinValue + 2;
        }

        /// <summary>
        /// Creates an unchecked menu item. Its Tag ("Simple" or "Expression") tells
        /// OnFilterPanelItemClick which designer to open.
        /// </summary>
        DevExpress.Utils.Menu.DXMenuCheckItem CreateFilterMenuItem(string caption, string stringForTag)
        {
            return new DevExpress.Utils.Menu.DXMenuCheckItem(caption, false, null,
              new EventHandler(OnFilterPanelItemClick)) { Tag = stringForTag };
        }
        private void OnFilterPanelItemClick(object sender, EventArgs e)
        {
            // Does nothing until a column menu has set gridColumn. A Tag other than the two
            // handled values is ignored.
            if (gridView != null && gridColumn != null)
                switch ((sender as DevExpress.Utils.Menu.DXMenuCheckItem).Tag as string)
                {
                    case "Simple":
                        ShowSimpleCondititonDesigner();
                        break;
                    case "Expression":
                        ShowExpressionCondititonDesigner();
                        break;
                }
        }
        /// <summary>
        /// Applies the default layout file, for example C:\App\Default\Orders.Xml when the layout
        /// name is "Orders". If the file is missing it does nothing, and read errors are logged.
        /// </summary>
        public void Loadlayout()
        {
            try
            {
                if (File.Exists(Path + "\\" + DefLayout + ".Xml"))
                {
                    gridView.OptionsLayout.StoreAllOptions = true;
                    gridView.OptionsLayout.StoreAppearance = true;
                    gridView.OptionsLayout.StoreVisualOptions = true;
                    gridView.OptionsLayout.Columns.StoreAllOptions = true;
                    gridView.OptionsLayout.Columns.StoreAppearance = true;
                    gridView.RestoreLayoutFromXml(Path + "\\" + DefLayout + ".Xml");
                }
            }
            catch (Exception e) { LogWriter.WriteLog(this, e); }
        }
        /// <summary>
        /// Column-header menus get the full item list below. Any other menu returns early. The one
        /// exception is a row menu over the ClientCode column, which first gets the mail item.
        /// </summary>
        void gridView_PopupMenuShowing(object sender, DevExpress.DalratraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            try
            {
                if (e.MenuType != DevExpress.DalratraGrid.Views.Grid.GridMenuType.Column || e.HitInfo.Column == null)
                {
                    if (e.MenuType == DevExpress.DalratraGrid.Views.Grid.GridMenuType.Row && e.HitInfo.Column.FieldName == "ClientCode")
                    {
                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Send Mail To Team", new EventHandler(sendHtmlmailtoTeam)));
                    }
                    return;
                }
                // The captions are computed when the menu opens, so they show the condition counts
                // at that moment.
                e.Menu.Items.Add(CreateFilterMenuItem(CreateCaptionForCondition(e.HitInfo.Column, true), "Simple"));
                e.Menu.Items.Add(CreateFilterMenuItem(CreateCaptionForCondition(e.HitInfo.Column, false), "Expression"));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Add Custom Column", new EventHandler(AddCustomColumn)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Add Custom String Column", new EventHandler(AddCustomColumnString)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Save Layout", new EventHandler(SaveLayout)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Set Defaul Layout", new EventHandler(SetDefaultLayout)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Restore Default", new EventHandler(ResoreLayoutDefault)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Restore Layout", new EventHandler(ResoreLayout)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to xls", new EventHandler(ExportToExcel)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to xlsx", new EventHandler(ExportToExcel7)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to pdf", new EventHandler(ExportToPDF)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to Rtf", new EventHandler(ExportToRtf)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to Html", new EventHandler(ExportToHtml)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to Text", new EventHandler(ExportToText)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Print PreView", new EventHandler(Pringpreview)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Change Font", new EventHandler(SetGridFont)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Freeze Columns", new EventHandler(FreezeColumns)));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Change Display Format", new EventHandler(ChangeDisplayFormat)));
                // Recorded last. A handler chosen from this menu therefore works on the column
                // whose header was right-clicked.
                gridColumn = e.HitInfo.Column;
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }

        private void SendReport()
        {
           
        }
        /// <summary>
        /// Opens modally. The dialog edits format conditions for the recorded column of this view.
        /// </summary>
        void ShowSimpleCondititonDesigner()
        {
            try
            {
                if (simpleConditionDesigner == null)
                {
                    simpleConditionDesigner = new SimpleCondition();
                }
                simpleConditionDesigner.SourceGridView = gridView;
                simpleConditionDesigner.SourceGridColumn = gridColumn;
                simpleConditionDesigner.ShowDialog();
            }
            catch (Exception e) { LogWriter.WriteLog(this, e); }
        }
        void ShowExpressionCondititonDesigner()
        {
            try
            {
                if (expressionConditionDesigner == null)
                {
                    expressionConditionDesigner = new ExpressionContition();
                }
                expressionConditionDesigner.SourceGridView = gridView;
                expressionConditionDesigner.SourceGridColumn = gridColumn;
                expressionConditionDesigner.ShowDialog();
            }
            catch (Exception e) { LogWriter.WriteLog(this, e); }
        }
        /// <summary>
        /// Counts this column's format conditions of one kind: Expression conditions when IsSimple
        /// is false, and all other kinds when it is true. For example, a column with two value
        /// conditions and one Expression condition gives "Simple conditions editor (2)" and
        /// "Expression conditions editor (1)".
        /// </summary>
        string CreateCaptionForCondition(DevExpress.DalratraGrid.Columns.GridColumn column, bool IsSimple)
        {
            int count = 0;
            foreach (DevExpress.DalratraGrid.StyleFormatCondition condition in gridView.FormatConditions)
            {
                // Conditions attached to other columns, or to no column, are not counted.
                if (condition.Column == column)
                {
                    if (condition.Condition == DevExpress.DalratraGrid.FormatConditionEnum.Expression &&
                      !IsSimple)
                        count++;
                    if (condition.Condition != DevExpress.DalratraGrid.FormatConditionEnum.Expression && IsSimple)
                        count++;
                }
            }
            return string.Format("{0} conditions editor ({1})", IsSimple ? "Simple" : "Expression", count);
        }
        /// <summary>
        /// The export handlers share one dialog, so FileName carries over between calls and the
        /// default name is used only while it is still empty; cancelling the dialog writes nothing.
        /// </summary>
        private void ExportToExcel(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = saveFileDialog1;
                // DefaultExt is set before the dialog opens, so a name typed without an extension
                // gets ".xls".
                s.DefaultExt = "xls";
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                // The export uses the dialog's FileName. The fallback name is relative, so it
                // resolves against the working directory.
                if (string.IsNullOrEmpty(s.FileName))
                { s.FileName = "def.xls"; }
                gridView.ExportToXls(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Looks for mail.html relative to the process working directory and shows a message box
        /// when it is absent.
        /// </summary>
        private void sendHtmlmailtoTeam(object sender, EventArgs e)
        {
            if (File.Exists("mail.html"))
            {
                string htmlSummary = File.ReadAllText("mail.html");
            }
            else
            {
                MessageBox.Show("mail.html file not avilable");
            }
        }
        /// <summary>
        /// Follows the same shared-dialog pattern as ExportToExcel, with the xlsx extension and
        /// exporter.
        /// </summary>
        private void ExportToExcel7(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = saveFileDialog1;
                s.DefaultExt = "xlsx";
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                if (string.IsNullOrEmpty(s.FileName))
                { s.FileName = "def.xlsx"; }
                gridView.ExportToXlsx(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Follows the same pattern, with the PDF extension and exporter.
        /// </summary>
        private void ExportToPDF(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = saveFileDialog1;
                s.DefaultExt = "PDF";
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                if (string.IsNullOrEmpty(s.FileName))
                { s.FileName = "def.PDF"; }
                gridView.ExportToPdf(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Opens the view's print preview. Any failure is logged.
        /// </summary>
        private void Pringpreview(object sender, EventArgs e)
        {
            try
            {
                gridView.ShowPrintPreview();
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Follows the same pattern, with the rtf extension and exporter.
        /// </summary>
        private void ExportToRtf(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = saveFileDialog1;
                s.DefaultExt = "rtf";
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                if (string.IsNullOrEmpty(s.FileName))
                { s.FileName = "def.rtf"; }
                gridView.ExportToRtf(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Follows the same pattern, with the htm extension and exporter.
        /// </summary>
        private void ExportToHtml(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = saveFileDialog1;
                s.DefaultExt = "htm";
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                if (string.IsNullOrEmpty(s.FileName))
                { s.FileName = "def.htm"; }
                gridView.ExportToHtml(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Follows the same pattern, with the txt extension and exporter.
        /// </summary>
        private void ExportToText(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = saveFileDialog1;
                s.DefaultExt = "txt";
                if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                if (string.IsNullOrEmpty(s.FileName))
                { s.FileName = "def.txt"; }
                gridView.ExportToText(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Saves the whole layout to a user-chosen file. An empty name falls back to DEF.xml.
        /// StoreVisualOptions is switched on here in addition to the options set in the
        /// constructor.
        /// </summary>
        private void SaveLayout(object sender, EventArgs e)
        {
            try
            {
                if (saveFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                { return; }
                saveFileDialog1.AddExtension = true;
                saveFileDialog1.DefaultExt = ".Xml";
                if (saveFileDialog1.FileName == "")
                { saveFileDialog1.FileName = "DEF.xml"; }
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;
                gridView.SaveLayoutToXml(saveFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Overwrites the default layout file without asking. This is the file that Loadlayout and
        /// ResoreLayoutDefault read.
        /// </summary>
        private void SetDefaultLayout(object sender, EventArgs e)
        {
            try
            {
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;
                gridView.SaveLayoutToXml(Path + "\\" + DefLayout + ".Xml");

            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Restores the layout from the file name the open dialog holds after it closes. Read
        /// errors are logged.
        /// </summary>
        private void ResoreLayout(object sender, EventArgs e)
        {
            try
            {
                openFileDialog1.ShowDialog();
                openFileDialog1.AddExtension = true;
                openFileDialog1.DefaultExt = ".Xml";
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;
                gridView.RestoreLayoutFromXml(openFileDialog1.FileName);
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Does the same as Loadlayout, but is triggered from the menu. Nothing happens when the
        /// default file does not exist.
        /// </summary>
        private void ResoreLayoutDefault(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(Path + "\\" + DefLayout + ".Xml"))
                {
                    gridView.OptionsLayout.StoreAllOptions = true;
                    gridView.OptionsLayout.StoreAppearance = true;
                    gridView.OptionsLayout.StoreVisualOptions = true;
                    gridView.RestoreLayoutFromXml(Path + "\\" + DefLayout + ".Xml");
                }
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Adds a visible unbound decimal column using the entered name as its field name. The
        /// column starts with an empty expression, which the user sets through the expression menu.
        /// It shows two decimals and has a Sum summary.
        /// </summary>
        private void AddCustomColumn(object sender, EventArgs e)
        {
            try
            {
                string ColName = Microsoft.VisualBasic.Interaction.InputBox("Enter Column  Name", "Custom Column", "", 100, 100);
                // InputBox returns an empty string on Cancel or empty input, so no column is added
                // in that case.
                if (ColName != "")
                {
                    DevExpress.DalratraGrid.Columns.GridColumn col = gridView.Columns.AddVisible(ColName);
                    col.UnboundExpression = "";
                    col.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    col.DisplayFormat.FormatString = "0.00";
                    col.ShowUnboundExpressionMenu = true;
                    col.SummaryItem.FieldName = ColName;
                    col.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                }


            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Adds an unbound string column the same way, but sets no display format and no summary
        /// type.
        /// </summary>
        private void AddCustomColumnString(object sender, EventArgs e)
        {
            try
            {
                string ColName = Microsoft.VisualBasic.Interaction.InputBox("Enter Column  Name", "Custom Column", "", 100, 100);
                if (ColName != "")
                {
                    DevExpress.DalratraGrid.Columns.GridColumn col = gridView.Columns.AddVisible(ColName);
                    col.UnboundExpression = "";
                    col.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    col.ShowUnboundExpressionMenu = true;
                    col.SummaryItem.FieldName = ColName;
                }
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
        }
        /// <summary>
        /// Makes every current column read-only and gives it a checked-list filter popup. Each Sum
        /// column also gets a matching group summary. Each numeric column gets its display and
        /// summary formats from the parameters.
        /// </summary>
        private void filtermode()
        {
            foreach (DevExpress.DalratraGrid.Columns.GridColumn col in gridView.Columns)
            {
                col.OptionsFilter.FilterPopupMode = DevExpress.DalratraGrid.Columns.FilterPopupMode.CheckedList;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.ReadOnly = true;
                if (col.SummaryItem != null && col.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Sum)
                {
                    // The group summary item is built from the summary's DisplayFormat string as
                    // it stands at this point. That is before the numeric branch below assigns a
                    // new summary format in the same pass.
                    gridView.GroupSummary.Add(new DevExpress.DalratraGrid.GridGroupSummaryItem(col.SummaryItem.SummaryType,
                        col.FieldName, col, col.SummaryItem.DisplayFormat, col.SummaryItem.Tag));
                }

                if (col.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
                {
                    // The match is case-sensitive. A field named "OrderQty" shows 12.7 as "13",
                    // and its summary format is left unchanged.
                    if (col.FieldName.Contains("Qty"))
                    { col.DisplayFormat.FormatString = "#0"; }
                    else
                    {
                        col.DisplayFormat.FormatString = Variables.para["Numberformat"];
                        // A Numberformat of "N" in any case gives summaries with thousands
                        // separators and no decimals, e.g. 12345.6 shows as 12,346; any other
                        // value gives two decimals with "{0:#0.00}".
                        if (Variables.para["Numberformat"].ToUpper() == "N")
                        {
                            col.SummaryItem.DisplayFormat = "{0:n0}";
                        }
                        else
                        {
                            col.SummaryItem.DisplayFormat = "{0:#0.00}";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies the chosen font to the cells of every column; headers are not changed. Errors
        /// are logged by message text only.
        /// </summary>
        private void SetGridFont(object sender, EventArgs e)
        {
            System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog();
            try
            {
                if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Drawing.Font colFont = fontDialog.Font;
                    foreach (DevExpress.DalratraGrid.Columns.GridColumn item in gridView.Columns)
                    {
                        item.AppearanceCell.Font = colFont;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.Message);
            }

        }

        /// <summary>
        /// The input is a count N. All columns are first unfixed, then the first N in the Columns
        /// collection are fixed to the left. With 10 columns, "3" fixes columns 0 to 2, "0" unfixes
        /// everything, and "12" or non-numeric text shows a message. A negative number passes the
        /// check, unfixes every column and fixes none.
        /// </summary>
        private void FreezeColumns(object sender, EventArgs e)
        {
            try
            {
                string ColName = Microsoft.VisualBasic.Interaction.InputBox("Enter Column  Name", "Custom Column", "", 100, 100);
                int loop = 0;
                if (int.TryParse(ColName, out loop))
                {
                    // N equal to the column count is allowed and freezes every column.
                    if (gridView.Columns.Count < loop)
                    {
                        MessageBox.Show("Please Enter no less than no of column in grid view");
                        return;
                    }
                    foreach (DevExpress.DalratraGrid.Columns.GridColumn item in gridView.Columns)
                    {
                        item.Fixed = DevExpress.DalratraGrid.Columns.FixedStyle.None;
                    }
                    if (loop == 0)
                        return;
                    for (int i = 0; i < loop; i++)
                    {
                        gridView.Columns[i].Fixed = DevExpress.DalratraGrid.Columns.FixedStyle.Left;
                    }

                }
                else
                    MessageBox.Show("Please Enter no less than no of column in grid view");
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }

        /// <summary>
        /// Applies a single entered format to every numeric column, not just the clicked one. For
        /// example, "n2" shows 1234.5 as 1,234.50. An empty input sets an empty format string.
        /// Every column's summary is reset to a plain "{0}", whatever its type.
        /// </summary>
        private void ChangeDisplayFormat(object sender, EventArgs e)
        {
            string FormatString = Microsoft.VisualBasic.Interaction.InputBox("Display Format", "Display Format", "", 50, 50);
            foreach (DevExpress.DalratraGrid.Columns.GridColumn col in gridView.Columns)
            {
                if (col.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
                {
                    col.DisplayFormat.FormatString = FormatString;

                }
                if (col.SummaryItem != null)
                {
                    col.SummaryItem.DisplayFormat = "{0}";
                }
            }
        }

    }
}
