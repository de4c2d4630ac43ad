/*
 * Shows a topmost about box whose text label scrolls up and down on a timer while a looping sound
 * plays. Loading starts both the timer and the sound. Hovering over the label pauses the scroll,
 * and moving the pointer off it resumes the scroll. Clicking the label or the form closes the box.
 * Closing stops the timer, and FormClosed stops the sound.
 */
namespace aboutfrm
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Media;
    using System.Windows.Forms;

    public class frmAbout : Form
    {
        private IContainer components = null;

        private Label label1;
        private SoundPlayer soundPlayer = new SoundPlayer();
        /// <summary>
        /// 0 means the label moves up and 1 means it moves down. It starts at 0, so the first tick
        /// moves the label up.
        /// </summary>
        private int direction = 0;
        private Timer timer;

        public frmAbout()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            this.timer.Enabled = true;

            try
            {
                // The empty catch swallows any failure to find or load this file, so the form
                // still opens, just without sound.
                this.soundPlayer.SoundLocation = "C:\\WINDOWS\\Help\\Tours\\WindowsMediaPlayer\\Audio\\Wav\\wmpaud5.wav";
                this.soundPlayer.Load();
                this.soundPlayer.PlayLooping();
            }
            catch
            {
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(frmAbout));
            this.label1 = new Label();
            this.timer = new Timer(this.components);
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.ForeColor = Color.GreenYellow;
            this.label1.Location = new Point(24, 60);
            this.label1.Name = "label1";
            this.label1.Size = new Size(315, 256);
            this.label1.TabIndex = 1;
            this.label1.Text = manager.GetString("label1.Text");
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.MouseLeave += new EventHandler(this.label1_MouseLeave);
            this.label1.Click += new EventHandler(this.label1_Click);
            this.label1.MouseEnter += new EventHandler(this.label1_MouseEnter);

            this.timer.Interval = 1;
            this.timer.Tick += new EventHandler(this.timer_Tick);

            this.AutoScaleDimensions = new SizeF(7f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = (Image)manager.GetObject("$this.BackgroundImage");
            this.ClientSize = new Size(369, 118);

            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Cursor = Cursors.Cross;
            this.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 4, 3, 4);

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.Opacity = 0.95;

            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "                                    .: About :.";
            this.TopMost = true;

            this.FormClosed += new FormClosedEventHandler(this.frmAbout_FormClosed);
            this.Click += new EventHandler(this.frmAbout_Click);
            this.FormClosing += new FormClosingEventHandler(this.frmAbout_FormClosing);
            this.Load += new EventHandler(this.frmAbout_Load);

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void label1_Click(object sender, EventArgs e)
        {
            this.timer.Enabled = false;
            this.soundPlayer.Stop();
            this.Close();
        }

        private void label1_MouseEnter(object sender, EventArgs e)
        {
            // Freezes the scroll while the pointer is over the label. MouseLeave restarts it.
            this.timer.Enabled = false;
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
            this.timer.Enabled = true;
        }

        private void frmAbout_Click(object sender, EventArgs e)
        {
            this.timer.Enabled = false;
            this.Close();
        }

        private void frmAbout_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.timer.Enabled = false;
            this.soundPlayer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // direction 1 moves the label down until Y reaches 60 or more, 0 moves it up until Y
            // reaches -200 or less, from wherever scaling put the label.
            if (this.direction == 1)
            {
                this.label1.Top += 2;
                if (this.label1.Location.Y >= 60)
                {
                    this.direction = 0;
                }
            }
            // This is a separate if, not an else. A tick that flips direction from 1 to 0 also
            // runs this block. That tick moves the label down 2 and back up 2, a net change of
            // zero.
            if (this.direction == 0)
            {
                this.label1.Top -= 2;
                if (this.label1.Location.Y <= -200)
                {
                    this.direction = 1;
                }
            }
        }

        private void frmAbout_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timer.Enabled = false;
            this.Dispose();
        }
    }
}
