namespace ZWGeo.Commands.PolylineMarker
{
	partial class MarkerSettings_dlg
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.content_list = new System.Windows.Forms.ComboBox();
			this.content_label = new System.Windows.Forms.Label();
			this.size_label = new System.Windows.Forms.Label();
			this.size_list = new System.Windows.Forms.ComboBox();
			this.textStyle_label = new System.Windows.Forms.Label();
			this.textStyle_list = new System.Windows.Forms.ComboBox();
			this.IDOK = new System.Windows.Forms.Button();
			this.IDCANCEL = new System.Windows.Forms.Button();
			this.rotate_check = new System.Windows.Forms.CheckBox();
			this.markEveryLimitedSegment_label = new System.Windows.Forms.Label();
			this.markEveryLimitedSegment_edit = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// content_list
			// 
			this.content_list.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.content_list.FormattingEnabled = true;
			this.content_list.Location = new System.Drawing.Point(260, 9);
			this.content_list.Name = "content_list";
			this.content_list.Size = new System.Drawing.Size(121, 21);
			this.content_list.TabIndex = 0;
			// 
			// content_label
			// 
			this.content_label.AutoSize = true;
			this.content_label.Location = new System.Drawing.Point(8, 12);
			this.content_label.Name = "content_label";
			this.content_label.Size = new System.Drawing.Size(58, 13);
			this.content_label.TabIndex = 1;
			this.content_label.Text = "treść opisu";
			// 
			// size_label
			// 
			this.size_label.AutoSize = true;
			this.size_label.Location = new System.Drawing.Point(8, 89);
			this.size_label.Name = "size_label";
			this.size_label.Size = new System.Drawing.Size(76, 13);
			this.size_label.TabIndex = 3;
			this.size_label.Text = "wielkość opisu";
			// 
			// size_list
			// 
			this.size_list.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.size_list.FormattingEnabled = true;
			this.size_list.Location = new System.Drawing.Point(260, 83);
			this.size_list.Name = "size_list";
			this.size_list.Size = new System.Drawing.Size(121, 21);
			this.size_list.TabIndex = 2;
			// 
			// textStyle_label
			// 
			this.textStyle_label.AutoSize = true;
			this.textStyle_label.Location = new System.Drawing.Point(8, 52);
			this.textStyle_label.Name = "textStyle_label";
			this.textStyle_label.Size = new System.Drawing.Size(54, 13);
			this.textStyle_label.TabIndex = 5;
			this.textStyle_label.Text = "styl tekstu";
			// 
			// textStyle_list
			// 
			this.textStyle_list.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textStyle_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.textStyle_list.FormattingEnabled = true;
			this.textStyle_list.Location = new System.Drawing.Point(260, 46);
			this.textStyle_list.Name = "textStyle_list";
			this.textStyle_list.Size = new System.Drawing.Size(121, 21);
			this.textStyle_list.TabIndex = 4;
			// 
			// IDOK
			// 
			this.IDOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.IDOK.Location = new System.Drawing.Point(311, 203);
			this.IDOK.Name = "IDOK";
			this.IDOK.Size = new System.Drawing.Size(75, 23);
			this.IDOK.TabIndex = 6;
			this.IDOK.Text = "OK";
			this.IDOK.UseVisualStyleBackColor = true;
			this.IDOK.Click += new System.EventHandler(this.IDOK_Click);
			// 
			// IDCANCEL
			// 
			this.IDCANCEL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.IDCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.IDCANCEL.Location = new System.Drawing.Point(230, 203);
			this.IDCANCEL.Name = "IDCANCEL";
			this.IDCANCEL.Size = new System.Drawing.Size(75, 23);
			this.IDCANCEL.TabIndex = 7;
			this.IDCANCEL.Text = "Anuluj";
			this.IDCANCEL.UseVisualStyleBackColor = true;
			// 
			// rotate_check
			// 
			this.rotate_check.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.rotate_check.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rotate_check.Location = new System.Drawing.Point(11, 120);
			this.rotate_check.Name = "rotate_check";
			this.rotate_check.Size = new System.Drawing.Size(267, 17);
			this.rotate_check.TabIndex = 8;
			this.rotate_check.Text = "checkBox1";
			this.rotate_check.UseVisualStyleBackColor = true;
			// 
			// markEveryLimitedSegment_label
			// 
			this.markEveryLimitedSegment_label.AutoSize = true;
			this.markEveryLimitedSegment_label.Location = new System.Drawing.Point(8, 149);
			this.markEveryLimitedSegment_label.Name = "markEveryLimitedSegment_label";
			this.markEveryLimitedSegment_label.Size = new System.Drawing.Size(214, 13);
			this.markEveryLimitedSegment_label.TabIndex = 9;
			this.markEveryLimitedSegment_label.Text = "Co który segment ma zostać wstawiony opis";
			// 
			// markEveryLimitedSegment_edit
			// 
			this.markEveryLimitedSegment_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.markEveryLimitedSegment_edit.Location = new System.Drawing.Point(260, 146);
			this.markEveryLimitedSegment_edit.Name = "markEveryLimitedSegment_edit";
			this.markEveryLimitedSegment_edit.Size = new System.Drawing.Size(121, 20);
			this.markEveryLimitedSegment_edit.TabIndex = 10;
			// 
			// MarkerSettings_dlg
			// 
			this.AcceptButton = this.IDOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.IDCANCEL;
			this.ClientSize = new System.Drawing.Size(393, 238);
			this.Controls.Add(this.markEveryLimitedSegment_edit);
			this.Controls.Add(this.markEveryLimitedSegment_label);
			this.Controls.Add(this.rotate_check);
			this.Controls.Add(this.IDCANCEL);
			this.Controls.Add(this.IDOK);
			this.Controls.Add(this.textStyle_label);
			this.Controls.Add(this.textStyle_list);
			this.Controls.Add(this.size_label);
			this.Controls.Add(this.size_list);
			this.Controls.Add(this.content_label);
			this.Controls.Add(this.content_list);
			this.Name = "MarkerSettings_dlg";
			this.Text = "MarkerSettings_dlg";
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox content_list;
		private System.Windows.Forms.Label content_label;
		private System.Windows.Forms.Label size_label;
		private System.Windows.Forms.ComboBox size_list;
		private System.Windows.Forms.Label textStyle_label;
		private System.Windows.Forms.ComboBox textStyle_list;
		private System.Windows.Forms.Button IDOK;
		private System.Windows.Forms.Button IDCANCEL;
		private System.Windows.Forms.CheckBox rotate_check;
		private System.Windows.Forms.Label markEveryLimitedSegment_label;
		private System.Windows.Forms.TextBox markEveryLimitedSegment_edit;
	}
}
