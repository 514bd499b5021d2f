namespace ZWGeo.Vernum
{
    partial class Vernum_dlg
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta formularzy Windows

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            copyrightLabel = new System.Windows.Forms.Label();
            modulesList = new System.Windows.Forms.ListView();
            modulesColumn = new System.Windows.Forms.ColumnHeader();
            versionColumn = new System.Windows.Forms.ColumnHeader();
            locationLabel = new System.Windows.Forms.Label();
            vernumLabel = new System.Windows.Forms.Label();
            siteLink = new System.Windows.Forms.LinkLabel();
            buyLink = new System.Windows.Forms.LinkLabel();
            closeButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // copyrightLabel
            // 
            copyrightLabel.Location = new System.Drawing.Point(15, 15);
            copyrightLabel.Name = "copyrightLabel";
            copyrightLabel.Size = new System.Drawing.Size(490, 40);
            copyrightLabel.TabIndex = 0;
            // 
            // modulesList
            // 
            modulesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { modulesColumn, versionColumn });
            modulesList.FullRowSelect = true;
            modulesList.GridLines = true;
            modulesList.HideSelection = false;
            modulesList.Location = new System.Drawing.Point(15, 60);
            modulesList.Name = "modulesList";
            modulesList.Size = new System.Drawing.Size(435, 215);
            modulesList.TabIndex = 1;
            modulesList.UseCompatibleStateImageBehavior = false;
            modulesList.View = System.Windows.Forms.View.Details;
            // 
            // modulesColumn
            // 
            modulesColumn.Text = "Modules";
            modulesColumn.Width = 240;
            // 
            // versionColumn
            // 
            versionColumn.Text = "Version";
            versionColumn.Width = 174;
            // 
            // locationLabel
            // 
            locationLabel.Location = new System.Drawing.Point(15, 290);
            locationLabel.Name = "locationLabel";
            locationLabel.Size = new System.Drawing.Size(490, 20);
            locationLabel.TabIndex = 2;
            // 
            // vernumLabel
            // 
            vernumLabel.Location = new System.Drawing.Point(15, 310);
            vernumLabel.Name = "vernumLabel";
            vernumLabel.Size = new System.Drawing.Size(490, 20);
            vernumLabel.TabIndex = 3;
            // 
            // siteLink
            // 
            siteLink.AutoSize = true;
            siteLink.Location = new System.Drawing.Point(15, 335);
            siteLink.Name = "siteLink";
            siteLink.Size = new System.Drawing.Size(56, 13);
            siteLink.TabIndex = 5;
            siteLink.TabStop = true;
            siteLink.Text = "ZWGeo.example";
            siteLink.LinkClicked += siteLink_LinkClicked;
            // 
            // buyLink
            // 
            buyLink.AutoSize = true;
            buyLink.Location = new System.Drawing.Point(15, 355);
            buyLink.Name = "buyLink";
            buyLink.Size = new System.Drawing.Size(48, 13);
            buyLink.TabIndex = 6;
            buyLink.TabStop = true;
            buyLink.Text = "Buy now";
            buyLink.LinkClicked += buyLink_LinkClicked;
            // 
            // closeButton
            // 
            closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            closeButton.Location = new System.Drawing.Point(365, 345);
            closeButton.Name = "closeButton";
            closeButton.Size = new System.Drawing.Size(80, 28);
            closeButton.TabIndex = 7;
            closeButton.Text = "Close";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += closeButton_Click;
            // 
            // Vernum_dlg
            // 
            AcceptButton = closeButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = closeButton;
            ClientSize = new System.Drawing.Size(465, 390);
            Controls.Add(closeButton);
            Controls.Add(buyLink);
            Controls.Add(siteLink);
            Controls.Add(locationLabel);
            Controls.Add(vernumLabel);
            Controls.Add(modulesList);
            Controls.Add(copyrightLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Vernum_dlg";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "ZWGeo";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label copyrightLabel;
        private System.Windows.Forms.ListView modulesList;
        private System.Windows.Forms.ColumnHeader modulesColumn;
        private System.Windows.Forms.ColumnHeader versionColumn;
        private System.Windows.Forms.Label locationLabel;
        private System.Windows.Forms.Label vernumLabel;
        private System.Windows.Forms.LinkLabel siteLink;
        private System.Windows.Forms.LinkLabel buyLink;
        private System.Windows.Forms.Button closeButton;
    }
}
