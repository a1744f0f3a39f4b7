namespace T_vector_utility
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.dtm_textbox = new System.Windows.Forms.TextBox();
            this.watershed_textbox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.check_out_stepline = new System.Windows.Forms.CheckBox();
            this.check_out_sidestepline = new System.Windows.Forms.CheckBox();
            this.check_out_lookline = new System.Windows.Forms.CheckBox();
            this.check_out_t_lookline = new System.Windows.Forms.CheckBox();
            this.check_out_midline = new System.Windows.Forms.CheckBox();
            this.check_out_flowline = new System.Windows.Forms.CheckBox();
            this.text_number_watersheds = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.text_segment_length = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "T-vector calculation requires four inputs";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(200, 281);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "start";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // dtm_textbox
            // 
            this.dtm_textbox.Location = new System.Drawing.Point(31, 36);
            this.dtm_textbox.Name = "dtm_textbox";
            this.dtm_textbox.Size = new System.Drawing.Size(95, 20);
            this.dtm_textbox.TabIndex = 2;
            this.dtm_textbox.Click += new System.EventHandler(this.dtm_textbox_Click);
            // 
            // watershed_textbox
            // 
            this.watershed_textbox.Location = new System.Drawing.Point(31, 62);
            this.watershed_textbox.Name = "watershed_textbox";
            this.watershed_textbox.Size = new System.Drawing.Size(95, 20);
            this.watershed_textbox.TabIndex = 3;
            this.watershed_textbox.Click += new System.EventHandler(this.watershed_textbox_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(132, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Digital Elevation Model (.asc)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(132, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(131, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Watersheds ( integer .asc)";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 157);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(208, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Outputs (.asc, in addition to T-vector table)";
            // 
            // check_out_stepline
            // 
            this.check_out_stepline.AutoSize = true;
            this.check_out_stepline.Location = new System.Drawing.Point(28, 173);
            this.check_out_stepline.Name = "check_out_stepline";
            this.check_out_stepline.Size = new System.Drawing.Size(46, 17);
            this.check_out_stepline.TabIndex = 7;
            this.check_out_stepline.Text = "step";
            this.check_out_stepline.UseVisualStyleBackColor = true;
            // 
            // check_out_sidestepline
            // 
            this.check_out_sidestepline.AutoSize = true;
            this.check_out_sidestepline.Location = new System.Drawing.Point(28, 196);
            this.check_out_sidestepline.Name = "check_out_sidestepline";
            this.check_out_sidestepline.Size = new System.Drawing.Size(65, 17);
            this.check_out_sidestepline.TabIndex = 8;
            this.check_out_sidestepline.Text = "sidestep";
            this.check_out_sidestepline.UseVisualStyleBackColor = true;
            // 
            // check_out_lookline
            // 
            this.check_out_lookline.AutoSize = true;
            this.check_out_lookline.Location = new System.Drawing.Point(28, 219);
            this.check_out_lookline.Name = "check_out_lookline";
            this.check_out_lookline.Size = new System.Drawing.Size(46, 17);
            this.check_out_lookline.TabIndex = 9;
            this.check_out_lookline.Text = "look";
            this.check_out_lookline.UseVisualStyleBackColor = true;
            // 
            // check_out_t_lookline
            // 
            this.check_out_t_lookline.AutoSize = true;
            this.check_out_t_lookline.Location = new System.Drawing.Point(131, 219);
            this.check_out_t_lookline.Name = "check_out_t_lookline";
            this.check_out_t_lookline.Size = new System.Drawing.Size(56, 17);
            this.check_out_t_lookline.TabIndex = 10;
            this.check_out_t_lookline.Text = "T-look";
            this.check_out_t_lookline.UseVisualStyleBackColor = true;
            // 
            // check_out_midline
            // 
            this.check_out_midline.AutoSize = true;
            this.check_out_midline.Location = new System.Drawing.Point(131, 173);
            this.check_out_midline.Name = "check_out_midline";
            this.check_out_midline.Size = new System.Drawing.Size(42, 17);
            this.check_out_midline.TabIndex = 11;
            this.check_out_midline.Text = "mid";
            this.check_out_midline.UseVisualStyleBackColor = true;
            // 
            // check_out_flowline
            // 
            this.check_out_flowline.AutoSize = true;
            this.check_out_flowline.Location = new System.Drawing.Point(131, 196);
            this.check_out_flowline.Name = "check_out_flowline";
            this.check_out_flowline.Size = new System.Drawing.Size(45, 17);
            this.check_out_flowline.TabIndex = 12;
            this.check_out_flowline.Text = "flow";
            this.check_out_flowline.UseVisualStyleBackColor = true;
            // 
            // text_number_watersheds
            // 
            this.text_number_watersheds.Location = new System.Drawing.Point(31, 88);
            this.text_number_watersheds.Name = "text_number_watersheds";
            this.text_number_watersheds.Size = new System.Drawing.Size(43, 20);
            this.text_number_watersheds.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(80, 91);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(163, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "number of watersheds (maximum)";
            // 
            // text_segment_length
            // 
            this.text_segment_length.Location = new System.Drawing.Point(31, 114);
            this.text_segment_length.Name = "text_segment_length";
            this.text_segment_length.Size = new System.Drawing.Size(43, 20);
            this.text_segment_length.TabIndex = 15;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(80, 117);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(96, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "segment length (m)";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 317);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.text_segment_length);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.text_number_watersheds);
            this.Controls.Add(this.check_out_flowline);
            this.Controls.Add(this.check_out_midline);
            this.Controls.Add(this.check_out_t_lookline);
            this.Controls.Add(this.check_out_lookline);
            this.Controls.Add(this.check_out_sidestepline);
            this.Controls.Add(this.check_out_stepline);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.watershed_textbox);
            this.Controls.Add(this.dtm_textbox);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Name = "Form1";
            this.Text = "T vector utility";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox dtm_textbox;
        private System.Windows.Forms.TextBox watershed_textbox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox check_out_stepline;
        private System.Windows.Forms.CheckBox check_out_sidestepline;
        private System.Windows.Forms.CheckBox check_out_lookline;
        private System.Windows.Forms.CheckBox check_out_t_lookline;
        private System.Windows.Forms.CheckBox check_out_midline;
        private System.Windows.Forms.CheckBox check_out_flowline;
        private System.Windows.Forms.TextBox text_number_watersheds;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox text_segment_length;
        private System.Windows.Forms.Label label6;
    }
}
