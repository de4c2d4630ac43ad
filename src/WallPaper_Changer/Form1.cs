/*
 * Keeps a list of picture paths and makes one of them the desktop wallpaper, either the selected
 * one on request or each in turn on a timer. Add appends paths from a multi-select file dialog,
 * Remove drops the selected entry, and Start arms the timer using the interval box, which counts
 * seconds. Each tick moves the list selection forward, wrapping to the first, and passes that path
 * to SetWallpaper. SetWallpaper re-encodes the picture into one shared BMP and hands that file to
 * SystemParametersInfo. The rotation keeps no position of its own beyond the list's selection, so
 * picking an entry by hand changes where the next tick continues.
 */
namespace WallPaper_Changer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using aboutfrm;

    public class Form1 : Form
    {
        /// <summary>
        /// SystemParametersInfo action that sets the wallpaper. The two flags below are OR-ed
        /// together: one writes the setting to the user profile, the other broadcasts the change to
        /// running windows.
        /// </summary>
        private const int SPI_SETDESKWALLPAPER = 20;
        private const int SPIF_UPDATEINIFILE = 1;
        private const int SPIF_SENDWININICHANGE = 2;

        /// <summary>
        /// The desktop of older Windows takes BMP only, so each picture is converted into this
        /// one file, overwritten each time.
        /// </summary>
        private static readonly string bmpPath = Path.Combine(Path.GetTempPath(), "WallPaper_Changer.bmp");

        private IContainer components = null;

        private ToolStrip toolStrip1;
        private ToolStripButton btnAdd;
        private ToolStripButton btnRemove;
        private ToolStripButton btnSet;
        private ToolStripButton btnStart;
        private ToolStripButton btnStop;
        private ToolStripButton btnAbout;
        private Label label1;
        private NumericUpDown numInterval;
        private ListBox listBox1;
        private Timer timer;

        public Form1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns nonzero on success. CharSet.Auto picks the Unicode entry point on NT-based
        /// Windows.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolStrip1 = new ToolStrip();
            this.btnAdd = new ToolStripButton();
            this.btnRemove = new ToolStripButton();
            this.btnSet = new ToolStripButton();
            this.btnStart = new ToolStripButton();
            this.btnStop = new ToolStripButton();
            this.btnAbout = new ToolStripButton();
            this.label1 = new Label();
            this.numInterval = new NumericUpDown();
            this.listBox1 = new ListBox();
            this.timer = new Timer(this.components);
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)this.numInterval).BeginInit();
            this.SuspendLayout();

            this.toolStrip1.ImageScalingSize = new Size(24, 24);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.btnAdd, this.btnRemove, this.btnSet, this.btnStart, this.btnStop, this.btnAbout });
            this.toolStrip1.Name = "toolStrip1";

            this.btnAdd.Image = Properties.Resources.add_image_24x24;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);

            this.btnRemove.Image = Properties.Resources.remove_24x24;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);

            this.btnSet.Image = Properties.Resources.Computer_20screen;
            this.btnSet.Text = "Set as wallpaper";
            this.btnSet.Click += new EventHandler(this.btnSet_Click);

            this.btnStart.Image = Properties.Resources.button_play_24x24;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new EventHandler(this.btnStart_Click);

            this.btnStop.Image = Properties.Resources.button_stop_24x24;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);

            this.btnAbout.Image = Properties.Resources.user_24x24;
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new EventHandler(this.btnAbout_Click);

            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 45);
            this.label1.Name = "label1";
            this.label1.Text = "Change every (seconds):";

            this.numInterval.Location = new Point(170, 42);
            this.numInterval.Maximum = 86400;
            this.numInterval.Minimum = 1;
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new Size(80, 20);
            this.numInterval.Value = 60;

            this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new Point(12, 72);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(536, 264);

            this.timer.Tick += new EventHandler(this.timer_Tick);

            this.ClientSize = new Size(560, 348);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.numInterval);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Form1";
            this.Text = "WallPaper Changer";

            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)this.numInterval).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = "Pictures|*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff|All files|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.AddPictures(dialog.FileNames);
                }
            }
        }

        private void AddPictures(string[] fileNames)
        {
            // Paths are taken as they are, with no check for duplicates or readability. A bad file
            // only fails later, when Image.FromFile throws inside SetWallpaper.
            this.listBox1.Items.AddRange(fileNames);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so Remove then does nothing.
            if (this.listBox1.SelectedIndex >= 0)
            {
                this.listBox1.Items.RemoveAt(this.listBox1.SelectedIndex);
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            if (this.listBox1.SelectedItem != null)
            {
                this.SetWallpaper((string)this.listBox1.SelectedItem);
            }
        }

        /// <summary>
        /// Converts the picture into the BMP file and makes that the desktop wallpaper; returns
        /// whether the desktop took it.
        /// </summary>
        private bool SetWallpaper(string fileName)
        {
            // The image is disposed, and the BMP written and closed, before Windows reads the
            // file. A missing or unreadable picture throws out of here rather than returning
            // false.
            using (Image image = Image.FromFile(fileName))
            {
                image.Save(bmpPath, ImageFormat.Bmp);
            }
            return SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, bmpPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE) != 0;
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (this.listBox1.Items.Count == 0)
            {
                MessageBox.Show(this, "There are no pictures in the list.", this.Text);
                return;
            }
            // numInterval allows 1 to 86400, so the interval is 1000 to 86,400,000 ms and fits in
            // an int; the default of 60 gives 60000. The first change comes after one full
            // interval.
            this.timer.Interval = (int)this.numInterval.Value * 1000;
            this.timer.Enabled = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            this.timer.Enabled = false;
        }

        /// <summary>
        /// Sets the next picture in the list, after the last the first again.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Remove can empty the list while the timer runs. Without this check, the modulo below
            // would divide by zero.
            if (this.listBox1.Items.Count == 0)
            {
                this.timer.Enabled = false;
                return;
            }
            // With no selection (-1), the first tick picks 0. With three items, index 2 becomes
            // (2+1) % 3 = 0.
            this.listBox1.SelectedIndex = (this.listBox1.SelectedIndex + 1) % this.listBox1.Items.Count;
            this.SetWallpaper((string)this.listBox1.SelectedItem);
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            new frmAbout().ShowDialog(this);
        }
    }
}
