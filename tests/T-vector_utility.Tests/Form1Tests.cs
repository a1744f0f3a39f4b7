/*
 * Tests for Form1 that build small ASCII grids in code, fill the form's text boxes and tick boxes,
 * press its start button and then check the files written or the message boxes counted. Each test
 * runs with its own temporary directory as the current directory, because the form reads and
 * writes relative file names there. Open dialogs are answered from a WinForms timer, so a test
 * never blocks on a modal window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace T_vector_utility.Tests
{
    //drives Form1 through its own controls, each test in a temporary directory of its own
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// 11 columns by 12 rows with cellsize 10 and xllcorner 1000;
        /// Start_WritesVectorsForEveryWatershed relies on these numbers for its x check.
        /// </summary>
        const string Header = "ncols 11\nnrows 12\nxllcorner 1000\nyllcorner 2000\ncellsize 10\nNODATA_value -9999\n";
        /// <summary>
        /// the six optional grids, one per output tick box; TickedBox_WritesOnlyItsGrid expects
        /// exactly one of them to exist.
        /// </summary>
        static readonly string[] Outputs = { "stepline.asc", "sidestepline.asc", "lookline.asc", "interpol_midline.asc", "flowline.asc", "T-lookline.asc" };
        /// <summary>
        /// captured before the constructor moves into the temporary directory, so Dispose can
        /// return to it.
        /// </summary>
        readonly string olddir = Directory.GetCurrentDirectory();
        readonly string dir = Path.Combine(Path.GetTempPath(), "tvector-" + Guid.NewGuid().ToString("N"));

        public Form1Tests()
        {
            Directory.CreateDirectory(dir);
            // Run writes dem.asc and ws.asc by relative name, and the outputs are read back by
            // relative name too.
            Directory.SetCurrentDirectory(dir);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(olddir);
            // runs only after leaving the directory, so the process is not working inside the
            // folder it deletes.
            Directory.Delete(dir, true);
        }

        //watersheds 1 (columns 1-4) and 2 (columns 5-9) inside a border; cell holds row 5, column 3
        static string Watersheds(string cell, string border = "-9999", int rows = 12)
        {
            // the header's row count follows the rows argument, so a 200-row grid declares nrows
            // 200.
            var text = new StringBuilder(Header.Replace("nrows 12", "nrows " + rows));
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < 11; c++)
                    text.Append(r == 0 || r == rows - 1 || c == 0 || c == 10 ? border : r == 5 && c == 3 ? cell : c <= 4 ? "1" : "2").Append(' ');
                text.Append('\n');
            }
            return text.ToString();
        }

        //heights fall strictly towards the outlets in the last row but one, no two equal above floor; scale 100 gives whole numbers
        static string Dem(string header, int scale, double floor = 0, int rows = 12)
        {
            var text = new StringBuilder(header.Replace("nrows 12", "nrows " + rows));
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < 11; c++)
                {
                    // rows fall 5 per row towards row rows-2, columns rise 1.3 per step from
                    // column 2 or 7, and 0.01 per cell index keeps every value distinct; for rows
                    // 12, r 10, c 2 this is 0 + 0 + 1.12 + 0.25 = 1.37, or 137 at scale 100.
                    double h = Math.Max(floor, (rows - 2 - r) * 5 + Math.Abs(c - (c <= 4 ? 2 : 7)) * 1.3 + 0.01 * (r * 11 + c) + 0.25);
                    // invariant culture keeps dots in the DEM even while a test has set a comma
                    // culture on the thread.
                    text.Append(Math.Round(h * scale, 2).ToString(CultureInfo.InvariantCulture)).Append(' ');
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        //fills the form, presses start and returns the number of message boxes closed; a null dem writes no DEM file
        static int Run(string dem, string watersheds, params string[] ticked)
        {
            // with no dem.asc the form has to report a missing DEM.
            if (dem != null)
                File.WriteAllText("dem.asc", dem);
            File.WriteAllText("ws.asc", watersheds);
            using (var form = new Form1())
            {
                form.Show();
                form.Controls["dtm_textbox"].Text = "dem.asc";
                form.Controls["watershed_textbox"].Text = "ws.asc";
                form.Controls["text_number_watersheds"].Text = "2";
                form.Controls["text_segment_length"].Text = "10";
                foreach (string name in ticked)
                    ((CheckBox)form.Controls[name]).Checked = true;
                // each message box is closed as soon as it is seen, so the count is the number of
                // messages shown during the start click.
                return Modal(form, f => f.Close(), ((Button)form.Controls["button1"]).PerformClick);
            }
        }

        //does act, answering once every other form that opens meanwhile (message boxes, dialogs) from a timer; returns how many
        static int Modal(Form form, Action<Form> answer, Action act)
        {
            // a form that is still closing stays in OpenForms for a tick; the set keeps it from
            // being answered or counted twice.
            var seen = new HashSet<Form>();
            // a WinForms timer ticks from the message loop, which keeps running inside a modal
            // dialog, so answers arrive while act is still blocked.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, since answering closes forms and changes OpenForms
                    // during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && !seen.Contains(f)).ToList())
                    {
                        seen.Add(f);
                        answer(f);
                    }
                };
                timer.Start();
                act();
            }
            return seen.Count;
        }

        [Fact]
        public void Start_KeepsTheWindowOpen()
        {
            // the built program runs as a separate process under mono; if it is still alive after
            // 4 seconds its window stayed open, and it is killed.
            var start = new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\"") { UseShellExecute = false };
            using (var program = Process.Start(start))
            {
                bool ended = program.WaitForExit(4000);
                if (!ended)
                    program.Kill();
                Assert.False(ended, "the program ended at once");
            }
        }

        [Theory]
        [InlineData("dtm_textbox")]
        [InlineData("watershed_textbox")]
        public void TextBoxClick_OpensTheFileDialogAndKeepsTheTextOnCancel(string name)
        {
            using (var form = new Form1())
            {
                form.Show();
                var box = form.Controls[name];
                box.Text = "old.asc";
                string filter = null;

                Assert.Equal(1, Modal(form, f =>
                {
                    filter = f.Controls.OfType<ComboBox>().First().Text;
                    f.Close();
                }, () => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty })));
                Assert.Equal("Ascii grids (*.asc)", filter);
                Assert.Equal("old.asc", box.Text);
            }
        }

        [Theory]
        [InlineData("de-DE", "-9999", 0, 12)] //a comma culture reads the grids' dots all the same
        [InlineData("en-US", "0", 0, 12)] //0 around the watersheds is no watershed
        [InlineData("en-US", "-9999", 6, 12)] //a flat floor at the outlets' height
        [InlineData("en-US", "-9999", 0, 200)] //more than 100 segments a watershed
        public void Start_WritesVectorsForEveryWatershed(string culture, string border, double floor, int height)
        {
            var oldculture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                // zero means the run showed no message at all.
                Assert.Equal(0, Run(Dem(Header, 1, floor, height), Watersheds("1", border, height)));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = oldculture;
            }

            // the first line is skipped, and the values are parsed in the test's culture, the
            // format the form is expected to write them in.
            var rows = File.ReadAllLines("vectors.asc").Skip(1).Select(l => l.Split(' ').Select(v => double.Parse(v, new CultureInfo(culture))).ToArray()).ToList();
            //watershed 2 is the number entered, and is processed too
            Assert.Equal(new double[] { 1, 2 }, rows.Select(v => v[0]).Distinct());
            foreach (var v in rows)
            {
                // column 6 must equal column 7 divided by column 8, to 9 decimals.
                Assert.Equal(v[7] / v[8], v[6], 9);
                // x is xllcorner 1000 plus column 3 times cellsize 10.
                Assert.Equal(1000 + v[3] * 10, v[4], 9);
            }
        }

        [Fact]
        public void Start_WarnsOfAWholeNumberDemAndStillRuns()
        {
            // scale 100 makes every height whole, which should cause exactly one warning box while
            // vectors.asc is still written.
            Assert.Equal(1, Run(Dem(Header, 100), Watersheds("1")));
            Assert.True(File.Exists("vectors.asc"));
        }

        [Theory]
        [InlineData("check_out_stepline", "stepline.asc")]
        [InlineData("check_out_sidestepline", "sidestepline.asc")]
        [InlineData("check_out_lookline", "lookline.asc")]
        [InlineData("check_out_midline", "interpol_midline.asc")]
        [InlineData("check_out_flowline", "flowline.asc")]
        [InlineData("check_out_t_lookline", "T-lookline.asc")]
        public void TickedBox_WritesOnlyItsGrid(string box, string grid)
        {
            Run(Dem(Header, 1), Watersheds("1"), box);

            Assert.Equal(new[] { grid }, Outputs.Where(File.Exists));
            var lines = File.ReadAllLines(grid);
            // the output keeps the DEM's six header lines unchanged.
            Assert.Equal(Header.TrimEnd('\n').Split('\n'), lines.Take(6));
            var cells = lines.Skip(6).SelectMany(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
            Assert.Equal(12 * 11, cells.Count);
            // 132 cells holding only 0 and the two watershed numbers.
            Assert.Equal(new[] { "0", "1", "2" }, cells.Distinct().OrderBy(c => c));
        }

        [Theory]
        [InlineData(null, "1")]
        [InlineData("ncols eleven", "1")]
        [InlineData("ncols 11", "1.5")]
        public void BadInput_ShowsAMessageAndDoesNotRun(string firstline, string cell)
        {
            //a missing DEM, a broken DEM header, a non-integer cell in the watershed grid
            string dem = firstline == null ? null : Dem(firstline + Header.Substring(Header.IndexOf('\n')), 1);

            // two boxes are expected for each bad input, and no vectors.asc is written.
            Assert.Equal(2, Run(dem, Watersheds(cell)));
            Assert.False(File.Exists("vectors.asc"));
        }
    }
}
