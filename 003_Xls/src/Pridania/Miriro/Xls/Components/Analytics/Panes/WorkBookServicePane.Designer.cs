namespace Pridania.Miriro.Xls.Components.Analytics.Panes
{
    partial class WorkBookServicePane
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblActiveWorkbook = new System.Windows.Forms.Label();
            this.lblActiveWorkbookName = new System.Windows.Forms.Label();
            this.lblDetailsValue = new System.Windows.Forms.Label();
            this.lblDetails = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblActiveWorkbook
            // 
            this.lblActiveWorkbook.AutoSize = true;
            this.lblActiveWorkbook.Location = new System.Drawing.Point(29, 20);
            this.lblActiveWorkbook.Name = "lblActiveWorkbook";
            this.lblActiveWorkbook.Size = new System.Drawing.Size(109, 17);
            this.lblActiveWorkbook.TabIndex = 0;
            this.lblActiveWorkbook.Text = "Active workbook:";
            // 
            // lblActiveWorkbookName
            // 
            this.lblActiveWorkbookName.AutoSize = true;
            this.lblActiveWorkbookName.Location = new System.Drawing.Point(29, 48);
            this.lblActiveWorkbookName.Name = "lblActiveWorkbookName";
            this.lblActiveWorkbookName.Size = new System.Drawing.Size(46, 17);
            this.lblActiveWorkbookName.TabIndex = 1;
            this.lblActiveWorkbookName.Text = "-";
            // 
            // lblDetailsValue
            // 
            this.lblDetailsValue.AutoSize = true;
            this.lblDetailsValue.Location = new System.Drawing.Point(29, 113);
            this.lblDetailsValue.Name = "lblDetailsValue";
            this.lblDetailsValue.Size = new System.Drawing.Size(46, 17);
            this.lblDetailsValue.TabIndex = 3;
            this.lblDetailsValue.Text = "-";
            // 
            // lblDetails
            // 
            this.lblDetails.AutoSize = true;
            this.lblDetails.Location = new System.Drawing.Point(29, 85);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(63, 17);
            this.lblDetails.TabIndex = 2;
            this.lblDetails.Text = "Details:";
            // 
            // WorkBookServicePane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDetailsValue);
            this.Controls.Add(this.lblDetails);
            this.Controls.Add(this.lblActiveWorkbookName);
            this.Controls.Add(this.lblActiveWorkbook);
            this.Name = "WorkBookServicePane";
            this.Size = new System.Drawing.Size(270, 317);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblActiveWorkbook;
        private System.Windows.Forms.Label lblActiveWorkbookName;
        private System.Windows.Forms.Label lblDetailsValue;
        private System.Windows.Forms.Label lblDetails;
    }
}
