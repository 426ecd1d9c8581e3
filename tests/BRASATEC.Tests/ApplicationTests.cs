/*
 * Exercises desktop application helpers: the recent-files list, saving and restoring a window's
 * bounds and a font through XML, the batch estimation form's run loop, and the help command when
 * no help file is present. Most tests build real WinForms forms. The help test relies on the modal
 * message box running its own message loop, so that a timer can find and close the box while
 * ShowHelpTopic is still blocked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.LatentClass.App;
using Xunit;

namespace BRASATEC.Tests
{
    public class ApplicationTests
    {
        [Fact]
        public void RecentFilesKeepNewestFirstWithinTheLimit()
        {
            // Limit 3 with two files already listed. Re-adding a moves it to the front instead of
            // listing it twice. Adding d past the limit drops the oldest entry, which leaves d, a,
            // c whatever order a and b started in.
            var mru = new MruManager(3, new[] { "/p/a", "/p/b" });
            mru.Add("/p/c");
            mru.Add("/p/a");
            mru.Add("/p/d");

            Assert.Equal(new[] { "/p/d", "/p/a", "/p/c" }, mru.GetFileList());
        }

        /// <summary>
        /// Serializes to an in-memory string and reads back a new instance, so each test checks
        /// what a settings file would hold rather than the live object.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void WindowStateAndFontSurviveTheSettingsFile()
        {
            var manager = new FormStateManager();
            // A manual start position lets the given bounds stick on the first form before Store
            // records them.
            using (var form = new Form { Name = "editor", StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(40, 50, 300, 200) })
                manager.Store(form);
            using (var form = new Form { Name = "editor" })
            {
                // The second form shares only the Name with the first, so Attach on the
                // deserialized manager must find the stored bounds by that name and apply them.
                RoundTrip(manager).Attach(form);
                Assert.Equal(new Rectangle(40, 50, 300, 200), form.Bounds);
            }

            // The cast turns the Font into its serializable form and the assignment turns it back
            // into a Font, so both conversions are exercised; size and style must come through.
            Font font = RoundTrip((SerializableFont)new Font("Courier New", 11F, FontStyle.Bold));
            Assert.Equal(11F, font.Size);
            Assert.Equal(FontStyle.Bold, font.Style);
        }

        [Fact]
        public void BatchRunsEachProjectAndReportsEachResult()
        {
            var seen = new List<string>();
            using (var form = new BatchEstimationForm())
            {
                // The callback records each file, throws for b.p and returns true only for a.p.
                // This covers all three outcomes: success, failure by exception and failure by a
                // false result.
                form.Initialize("Project (*.p)|*.p||", "/tmp", (string file, IStatus status) =>
                {
                    seen.Add(file);
                    if (file == "b.p")
                        throw new InvalidOperationException("broken");
                    return file == "a.p";
                });
                form.AddProjects(new[] { "a.p", "b.p", "c.p" });

                // The run must go on to c.p after b.p throws. The exception message is expected in
                // the results as Failed: broken, while a plain false gives just Failed.
                Assert.Equal(new[] { true, false, false }, form.RunBatch(CancellationToken.None));
                Assert.Equal(new[] { "a.p", "b.p", "c.p" }, seen);
                Assert.Equal(new[] { "Succeeded", "Failed: broken", "Failed" }, form.Results);
            }
        }

        [Fact]
        public void HelpAnswersThatTheHelpFileIsNotInstalled()
        {
            using var owner = new Form();
            owner.Show();
            string caption = null, message = null;
            using var timer = new System.Windows.Forms.Timer { Interval = 100 };
            // The modal box blocks ShowHelpTopic, so this timer ticks inside the box's message
            // loop. It takes the first modal form, reads its caption and its text (the text
            // through reflection on a non-public field), and closes it so the call can return.
            timer.Tick += (s, e) =>
            {
                var box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                // Ticks that come before the box opens find no modal form and wait for the next
                // tick.
                if (box == null)
                    return;
                timer.Stop();
                caption = box.Text;
                message = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                box.Close();
            };
            timer.Start();

            CbcLatentClassApplication.Instance.ShowHelpTopic("Solutions", owner);

            Assert.Equal("Latent Class", caption);
            Assert.EndsWith("lclass.chm' is not installed.", message);
        }
    }
}
