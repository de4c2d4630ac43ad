/*
 * NUnit fixtures that drive Form1 and frmAbout by calling their private handlers through
 * reflection, instead of clicking or waiting for timers. Each Form1 test gets a freshly shown form
 * and reaches its list and timer fields by name. Test pictures are small PNGs generated in the
 * temp folder, then compared pixel by pixel with the BMP the form writes. SetWallpaper calls the
 * real SystemParametersInfo, so these tests change the wallpaper of the machine that runs them.
 */
namespace WallPaper_Changer.Tests
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using aboutfrm;
    using NUnit.Framework;

    [TestFixture]
    public class Form1Tests
    {
        private Form1 form;
        private ListBox list;
        private Timer timer;

        /// <summary>
        /// Looks up a non-public instance method by name on the runtime type. A wrong name gives a
        /// NullReferenceException, and an exception thrown by the method arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        internal static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Same lookup as Call, for a private field, cast to T.
        /// </summary>
        internal static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// A 3x2 picture whose pixels all differ; blue tells the pictures apart.
        /// </summary>
        private static string MakePicture(int blue)
        {
            // The blue value is part of the name, so different pictures get separate files and the
            // same value overwrites its file.
            string path = Path.Combine(Path.GetTempPath(), "WallPaper_Changer.Tests" + blue + ".png");
            using (Bitmap bitmap = new Bitmap(3, 2))
            {
                for (int x = 0; x < 3; x++)
                {
                    for (int y = 0; y < 2; y++)
                    {
                        // Red is 0, 100 or 200 and green is 0 or 200, so the six pixels all differ
                        // and a flipped or shifted copy fails the comparison. Blue must stay
                        // within 0 to 255.
                        bitmap.SetPixel(x, y, Color.FromArgb(x * 100, y * 200, blue));
                    }
                }
                // PNG is lossless, so the pixels read back exactly.
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static void AssertWallpaperIs(string picture)
        {
            // The path is built the same way as Form1's bmpPath. Disposing releases the file lock,
            // so later ticks can overwrite the BMP.
            using (Bitmap expected = new Bitmap(picture))
            using (Bitmap wallpaper = new Bitmap(Path.Combine(Path.GetTempPath(), "WallPaper_Changer.bmp")))
            {
                Assert.AreEqual(expected.Size, wallpaper.Size);
                for (int x = 0; x < 3; x++)
                {
                    for (int y = 0; y < 2; y++)
                    {
                        Assert.AreEqual(expected.GetPixel(x, y).ToArgb(), wallpaper.GetPixel(x, y).ToArgb());
                    }
                }
            }
        }

        [SetUp]
        public void SetUp()
        {
            this.form = new Form1();
            this.form.Show();
            this.list = Field<ListBox>(this.form, "listBox1");
            this.timer = Field<Timer>(this.form, "timer");
        }

        [TearDown]
        public void TearDown()
        {
            // Form1.Dispose also disposes its components container, and with it the timer.
            this.form.Dispose();
        }

        [Test]
        public void RemoveTakesOnlyTheSelectedPicture()
        {
            // The outer object[] is the argument array itself, so the string[] reaches AddPictures
            // as one argument.
            Call(this.form, "AddPictures", new object[] { new[] { "/pictures/a.png", "/pictures/b.png" } });
            // Nothing is selected yet, so this must remove nothing.
            Call(this.form, "btnRemove_Click", this.form, EventArgs.Empty);
            Assert.AreEqual(2, this.list.Items.Count);

            this.list.SelectedIndex = 0;
            Call(this.form, "btnRemove_Click", this.form, EventArgs.Empty);
            CollectionAssert.AreEqual(new[] { "/pictures/b.png" }, this.list.Items);
        }

        [Test]
        public void SetMakesThePictureTheWallpaperBmp()
        {
            string picture = MakePicture(50);
            Assert.IsTrue((bool)Call(this.form, "SetWallpaper", picture));
            AssertWallpaperIs(picture);
        }

        [Test]
        public void TimerSetsEachPictureInTurnUntilStoppedOrEmptied()
        {
            string[] pictures = { MakePicture(0), MakePicture(100), MakePicture(200) };
            Call(this.form, "AddPictures", new object[] { pictures });
            Call(this.form, "btnStart_Click", this.form, EventArgs.Empty);
            Assert.IsTrue(this.timer.Enabled);
            // The interval box defaults to 60 seconds.
            Assert.AreEqual(60000, this.timer.Interval);

            // The selection goes from -1 to 0 to 1.
            Call(this.form, "timer_Tick", this.timer, EventArgs.Empty);
            Call(this.form, "timer_Tick", this.timer, EventArgs.Empty);
            Assert.AreEqual(1, this.list.SelectedIndex);
            AssertWallpaperIs(pictures[1]);

            // The selection goes from 1 to 2, then wraps to 0.
            Call(this.form, "timer_Tick", this.timer, EventArgs.Empty);
            Call(this.form, "timer_Tick", this.timer, EventArgs.Empty);
            Assert.AreEqual(0, this.list.SelectedIndex);
            AssertWallpaperIs(pictures[0]);

            Call(this.form, "btnStop_Click", this.form, EventArgs.Empty);
            Assert.IsFalse(this.timer.Enabled);

            // The timer is restarted and then the list emptied, so the tick must disable the timer
            // instead of dividing by zero.
            Call(this.form, "btnStart_Click", this.form, EventArgs.Empty);
            this.list.Items.Clear();
            Call(this.form, "timer_Tick", this.timer, EventArgs.Empty);
            Assert.IsFalse(this.timer.Enabled);
        }
    }

    [TestFixture]
    public class FrmAboutTests
    {
        [Test]
        public void OpensWithoutItsSoundFileAndCloses()
        {
            frmAbout about = new frmAbout();
            about.Show();
            // Pumps messages for one second so the shown form's load and timer events actually
            // run.
            DateTime end = DateTime.Now.AddSeconds(1);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
            }
            about.Close();
            // Closing a form opened with Show disposes it.
            Assert.IsTrue(about.IsDisposed);
        }

        [Test]
        public void CreditsTurnAtTheirEndsFromWhereverScalingPutThem()
        {
            using (frmAbout about = new frmAbout())
            {
                Label label = Form1Tests.Field<Label>(about, "label1");
                int start = label.Top;
                // One tick is expected to move the label up by 2 pixels from wherever layout
                // placed it.
                Form1Tests.Call(about, "timer_Tick", about, EventArgs.Empty);
                Assert.AreEqual(start - 2, label.Top);

                // From -199, two ticks are expected to land back on -199. From 59, two ticks are
                // expected to land on 57.
                label.Top = -199;
                Form1Tests.Call(about, "timer_Tick", about, EventArgs.Empty);
                Form1Tests.Call(about, "timer_Tick", about, EventArgs.Empty);
                Assert.AreEqual(-199, label.Top);

                label.Top = 59;
                Form1Tests.Call(about, "timer_Tick", about, EventArgs.Empty);
                Form1Tests.Call(about, "timer_Tick", about, EventArgs.Empty);
                Assert.AreEqual(57, label.Top);
            }
        }
    }
}
