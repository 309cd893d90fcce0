/*
 * Lets the user pick a spreadsheet layout from a two-item image gallery and exposes the choice as
 * a style, a template file name and the name of the root control. The constructor sets defaults
 * that match the item checked in the designer. Later, the gallery's checked-changed handler
 * updates the style and template together, and ControlName is derived from the current style.
 */
using DevExpress.Win.Projects.Design.Properties;
using DevExpress.DalratraBars.Ribbon;
using DevExpress.DalratraBars.Ribbon.Gallery;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Win.Projects.Design.Options {
    public class SpreadsheetOptions : UserControl {
        const string FileName_Simple = "Spreadsheet.SpreadsheetControl_Bars";
        const string FileName_FormulaBar = "Spreadsheet.SpreadsheetControl_FormulaBar";
        IContainer components = null;
        GalleryControl spreadsheetGallery;
        GalleryControlClient galleryControlClient1;

        public SpreadsheetOptions() {
            InitializeComponent();
            // The defaults mirror the "Formula Bar" item, which is checked at design time, so the
            // properties are consistent before any click.
            SpreadsheetStyle = SpreadsheetStyle.FormulaBar;
            TemplateFileName = FileName_FormulaBar;
        }
        /// <summary>
        /// Any style other than Simple counts as having a formula bar and yields the container
        /// name.
        /// </summary>
        public string ControlName { get { return IsWithFormulaBar ? SpreadsheetContainerName : SpreadsheetControlName; } }
        protected bool IsWithFormulaBar { get { return SpreadsheetStyle != SpreadsheetStyle.Simple; } }
        protected string SpreadsheetControlName { get { return "spreadsheetControl"; } }
        protected string SpreadsheetContainerName { get { return "spreadsheetFormulaBarPanel"; } }
        /// <summary>
        /// Always holds exactly one entry, the current ControlName.
        /// </summary>
        public string[] ControlNamesAll {
            get
            {
                List<string> result = new List<string>();
                result.AddRange(new string[] { ControlName });
                return result.ToArray();
            }
        }
        public string TemplateFileName { get; internal set; }
        public SpreadsheetStyle SpreadsheetStyle { get; internal set; }
        void schedulerGallery_ItemCheckedChanged(object sender, GalleryItemEventArgs e) {
            // In single-radio mode the item being unchecked also raises this event; ignoring it
            // lets only the newly checked item update state.
            if(!e.Item.Checked) return;
            // Tag holds an int (1 for "Formula Bar", 0 for "Simple"), which is cast directly to
            // the enum.
            SpreadsheetStyle = (SpreadsheetStyle)Convert.ToInt32(e.Item.Tag);
            switch (SpreadsheetStyle) {
                case SpreadsheetStyle.FormulaBar:
                    TemplateFileName = FileName_FormulaBar;
                    break;
                case SpreadsheetStyle.Simple:
                    TemplateFileName = FileName_Simple;
                    break;
                // A tag that maps to any other style throws, using the item caption as the
                // message.
                default: throw new NotSupportedException(e.Item.Caption);
            }
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            DevExpress.DalratraBars.Ribbon.GalleryItemGroup galleryItemGroup3 = new DevExpress.DalratraBars.Ribbon.GalleryItemGroup();
            DevExpress.DalratraBars.Ribbon.GalleryItem galleryItem5 = new DevExpress.DalratraBars.Ribbon.GalleryItem();
            DevExpress.DalratraBars.Ribbon.GalleryItem galleryItem6 = new DevExpress.DalratraBars.Ribbon.GalleryItem();
            this.spreadsheetGallery = new GalleryControl();
            this.galleryControlClient1 = new DevExpress.DalratraBars.Ribbon.GalleryControlClient();
            ((System.ComponentModel.ISupportInitialize)(this.spreadsheetGallery)).BeginInit();
            this.spreadsheetGallery.SuspendLayout();
            this.SuspendLayout();
            this.spreadsheetGallery.Controls.Add(this.galleryControlClient1);
            this.spreadsheetGallery.DesignGalleryGroupIndex = 0;
            this.spreadsheetGallery.DesignGalleryItemIndex = 0;
            this.spreadsheetGallery.Gallery.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.spreadsheetGallery.Gallery.FixedImageSize = false;
            galleryItemGroup3.Caption = "Spreadsheet Control";
            galleryItemGroup3.CaptionAlignment = DevExpress.DalratraBars.Ribbon.GalleryItemGroupCaptionAlignment.Center;
            galleryItem5.Caption = "Formula Bar";
            galleryItem5.Checked = true;
            galleryItem5.Image = global::DevExpress.Win.Projects.Design.Properties.Resources.Spreadsheet_FormulaBar;
            galleryItem5.Tag = 1;
            galleryItem6.Caption = "Simple";
            galleryItem6.Image = global::DevExpress.Win.Projects.Design.Properties.Resources.Spreadsheet_Simple;
            galleryItem6.Tag = 0;
            galleryItemGroup3.Items.AddRange(new DevExpress.DalratraBars.Ribbon.GalleryItem[] {
            galleryItem5,
            galleryItem6});
            this.spreadsheetGallery.Gallery.Groups.AddRange(new DevExpress.DalratraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup3});
            this.spreadsheetGallery.Gallery.ImageSize = new System.Drawing.Size(160, 160);
            this.spreadsheetGallery.Gallery.ItemCheckMode = DevExpress.DalratraBars.Ribbon.Gallery.ItemCheckMode.SingleRadio;
            this.spreadsheetGallery.Gallery.ItemImageLayout = DevExpress.Utils.Drawing.ImageLayoutMode.ZoomInside;
            this.spreadsheetGallery.Gallery.ShowItemText = true;
            this.spreadsheetGallery.Gallery.ShowScrollBar = DevExpress.DalratraBars.Ribbon.Gallery.ShowScrollBar.Auto;
            this.spreadsheetGallery.Gallery.ItemCheckedChanged += new DevExpress.DalratraBars.Ribbon.GalleryItemEventHandler(this.schedulerGallery_ItemCheckedChanged);
            this.spreadsheetGallery.Location = new System.Drawing.Point(0, 0);
            this.spreadsheetGallery.Name = "spreadsheetGallery";
            this.spreadsheetGallery.Size = new System.Drawing.Size(438, 401);
            this.spreadsheetGallery.TabIndex = 0;
            this.spreadsheetGallery.Text = "galleryControl1";
            this.galleryControlClient1.GalleryControl = this.spreadsheetGallery;
            this.galleryControlClient1.Location = new System.Drawing.Point(2, 2);
            this.galleryControlClient1.Size = new System.Drawing.Size(434, 397);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spreadsheetGallery);
            this.MaximumSize = new System.Drawing.Size(439, 401);
            this.MinimumSize = new System.Drawing.Size(439, 401);
            this.Name = "SpreadsheetOptions";
            this.Size = new System.Drawing.Size(439, 401);
            ((System.ComponentModel.ISupportInitialize)(this.spreadsheetGallery)).EndInit();
            this.spreadsheetGallery.ResumeLayout(false);
            this.ResumeLayout(false);
            
        }
    }
}
