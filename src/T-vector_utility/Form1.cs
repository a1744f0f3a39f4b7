/*
 * Derives T-vectors for watersheds from two ASCII grids: an elevation grid and an integer grid
 * that labels each cell with its watershed number. The start button reads the elevation grid,
 * which also sets the grid size and allocates every working array, and then the watershed grid.
 * For each watershed it finds an outlet and a farthest cell, builds a midline down the middle of
 * the watershed and a steepest-descent flowline, and joins each into a continuous line. It then
 * walks the flowline in fixed-length segments, probing a cross-line at each segment midpoint for
 * the midline and for the watershed edge and storing their distance ratio T with a bearing. All
 * methods share state through fields, including the counters row, col, i, j and z, so the stages
 * must run in the order the button handler uses, and the grids and vector table are written to the
 * current directory.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace T_vector_utility
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds the designer controls; nothing is read or allocated until the start button is
        /// pressed.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        //definition of variables
        //arrays of of data
        double[,] dtm; //digital elevation model
        /// <summary>
        /// Watershed number of each cell, filled by read_integer; numbers 1 to nzone-1 are
        /// processed, and any cell holding a different value counts as outside the watershed being
        /// worked on.
        /// </summary>
        int[,] zone;
        /// <summary>
        /// Per-cell marker grids: a cell holds the number of the watershed whose line passes
        /// through it and 0 elsewhere, and a later watershed overwrites an earlier one where lines
        /// meet. interpolate_line and calculate_vectors temporarily store negated numbers in these
        /// grids to mark cells as visited.
        /// </summary>
        int[,] stepline, sidestepline, lookline, midline, flowline;
        int numsinks, num_out, numfile, ps_flat, spill, num_str;
        int NRO, NCO, pos_y, numdat, flat, low, high, dh_nul, sink, top, s_ch;
        /// <summary>
        /// nr and nc are the grid rows and columns from the DEM header. row, col, i and j are
        /// shared loop counters that calc_midline, define_drainage_channel and calculate_vectors
        /// all set afresh before use, so no method can rely on their values after another runs.
        /// </summary>
        int nr, nc, S1_error, S2_error, row, col, i, j, er_ifile, result;
        /// <summary>
        /// nb_ok keeps the four direction cases of a step mutually exclusive: the case that fires
        /// sets it to 1 so later cases skip, and it is cleared after each step. z is the loop
        /// counter of read_integer.
        /// </summary>
        int scan_int, numtel, rr, cc, z, nb_ok, direct;
        string ch;
        /// <summary>
        /// Indexed by watershed number: the outlet cell, which is the lowest cell, and the cell
        /// farthest from it. Both are set by calc_midline and read by every later stage.
        /// </summary>
        int[] rowoutlet, coloutlet, rowmaxdist, colmaxdist; // row and col of downslope
        /// <summary>
        /// Parallel arrays with one entry per T-vector, filled by calculate_vectors at index
        /// vector_counter and written out by write_vectorfile.
        /// </summary>
        int[] rowvector, colvector, zonevector;
        double[] sizevector, xcoordvector, ycoordvector, davector, ddvector, tangentvector, degreesvector;
        /// <summary>
        /// nzone is one more than the highest watershed number, so loops run from 1 to nzone-1 and
        /// per-watershed arrays can be indexed by the number directly. vector_counter is the count
        /// of filled vector entries.
        /// </summary>
        int nzone, vector_counter;
        /// <summary>
        /// Entered in metres; calculate_vectors turns it into a number of cells by dividing by the
        /// cell size dx.
        /// </summary>
        double segment_length;
        long scan_lon, scan_cnt, tel1;
        /// <summary>
        /// xcoord, ycoord and dx come from the third, fourth and fifth DEM header lines and convert
        /// a cell's row and column into map coordinates.
        /// </summary>
        double scan_do, xcoord, ycoord, dx, dy, dh;
        /// <summary>
        /// Set to true by the readers when a file is missing or unreadable; the button handler then
        /// stops the run.
        /// </summary>
        bool input_data_error;
        //arrays for reading input and output files
        string workdir = @"c:\";
        /// <summary>
        /// The six DEM header lines kept verbatim, so every integer output grid repeats them
        /// unchanged.
        /// </summary>
        string[] inputheader = new string[6];
        string f_name;

		string filename;
		string demname;

        /// <summary>
        /// Runs the whole analysis. The DEM must be read first because dtm_file sets nr, nc and the
        /// cell size and allocates all arrays, and read_integer then fills zone at that size. Each
        /// later stage reads what the previous one left in the fields, so the midline is built
        /// before its interpolation, the flowline before its interpolation, and both before
        /// calculate_vectors.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            //read number of zones to be processed and the segment length in metres
            nzone = Convert.ToInt32(text_number_watersheds.Text) + 1; //watersheds are numbered from 1, so keep one more
            // With 5 in the watershed box nzone becomes 6, so watersheds 1 to 5 are processed.
            // Both boxes must hold integer text, because Convert.ToInt32 throws a FormatException
            // otherwise and nothing here catches it.
            segment_length = Convert.ToInt32(text_segment_length.Text);
            //reset all error statements
            S1_error = 0;
            S2_error = 0;

            //-----------------------------------
            //    READ DATA DEM file  
            //-----------------------------------

            er_ifile = 1; // DTM file
            // Cleared before each run; dtm_file and read_integer only ever set it to true.
            input_data_error = false;
            dtm_file(dtm_textbox.Text);
            if (input_data_error == false)// this statement necessary to avoid system crashes
            {
                //-----------------------------------
                //    READ DATA zone file  
                //-----------------------------------
                er_ifile = 1;
                // zone was allocated by dtm_file at the DEM's size, so the watershed grid is read
                // into a grid of that shape.
                read_integer(watershed_textbox.Text, zone);
                if (input_data_error == false)// this statement necessary to avoid system crashes
                {
                    //---------------------------------------
                    //    PERFORM ANALYSIS  
                    //---------------------------------------
                    calc_midline();
                    // These three grids are written here because calculate_vectors later clears
                    // lookline and reuses it for the T-look output.
                    if (check_out_stepline.Checked) out_integer("stepline.asc", stepline);
                    if (check_out_sidestepline.Checked) out_integer("sidestepline.asc", sidestepline);
                    if (check_out_lookline.Checked) out_integer("lookline.asc", lookline);

                    // Joins the scattered midpoints left by calc_midline into one connected line
                    // per watershed, running from outlet to farthest cell.
                    interpolate_line(midline);
                    if (check_out_midline.Checked) out_integer("interpol_midline.asc", midline);

                    // The flowline is traced from the farthest cell that calc_midline found, and
                    // interpolate_line then fills the gaps left by jumps across flats.
                    define_drainage_channel();
                    interpolate_line(flowline);
                    if (check_out_flowline.Checked) out_integer("flowline.asc", flowline);

                    // Needs the interpolated midline and flowline. It clears lookline and redraws
                    // segment midpoints and cross-lines into it, which is what the T-look output
                    // contains.
                    calculate_vectors();
                    if (check_out_t_lookline.Checked) out_integer("T-lookline.asc", lookline);

                    // Only the first vector_counter entries of the vector arrays are written.
                    write_vectorfile("vectors.asc");
                }
                else MessageBox.Show("\n input files error \n Utility can not yet run\n");
            }
            else MessageBox.Show("\n input files error \n Utility can not yet run\n");
          
        }
        //-----------------------------------
        //   DEFINE MATRICES num_DAT  
        //-----------------------------------

        int makematrices()
        {
            // Every grid takes the DEM size, and new arrays are zero-filled, so each run starts
            // with empty marker grids.
            dtm = new double[nr, nc];
            zone = new int[nr, nc];
            stepline = new int[nr, nc];
            sidestepline = new int[nr, nc];
            lookline = new int[nr, nc];
            midline = new int[nr, nc];
            flowline = new int[nr, nc];


            // Sized nzone so that watershed numbers index them directly; index 0 is never filled.
            rowoutlet = new int[nzone];
            coloutlet = new int[nzone];
            rowmaxdist = new int[nzone];
            colmaxdist = new int[nzone];
            // Capacity for vector entries is nr*nc plus nzone; write_vectorfile reads only the
            // first vector_counter of them.
            rowvector = new int[nr * nc + nzone];
            colvector = new int[nr * nc + nzone];
            zonevector = new int[nr * nc + nzone];
            sizevector = new double[nr * nc + nzone];
            xcoordvector = new double[nr * nc + nzone];
            ycoordvector = new double[nr * nc + nzone];
            davector = new double[nr * nc + nzone];
            ddvector = new double[nr * nc + nzone];
            tangentvector = new double[nr * nc + nzone];
            degreesvector = new double[nr * nc + nzone];

            //status of memory declararion
            Console.WriteLine("memory declaration successful");
            return 1;
        }

        //-----------------------------------
        //   READ IN DTM file 
        //-----------------------------------
        void dtm_file(string filename)
        {
            // Reads the DEM in two passes. The header is parsed for grid size, origin and cell
            // size, and the arrays are allocated from those numbers. The file is then reopened,
            // its six header lines are skipped, and the values are read row by row into dtm. Any
            // failure in the header sets input_data_error and returns before allocation.
            int i;
            // Stays 1 only if every value read is a whole number, which triggers the warning at
            // the end.
            int int_input = 1; //Used to check whether input dtm contains integer values

            Console.WriteLine("Opening " + filename);
            Console.WriteLine("Directory " + Directory.GetCurrentDirectory());

            string[] firstline, full_line;
            int m, l, kar, y;
            string input_result_string;
            double temp;

            if (!File.Exists(filename))
            {
                MessageBox.Show("No such DEM data file..");
                input_data_error = true;
            }
            else
            {
                try
                {
                    //First read in the 6-line ESRI grid header
                    StreamReader file = File.OpenText(filename);
                    // The header must have these six lines in order: columns, rows, x origin, y
                    // origin, cell size, and a sixth line that is stored but not parsed.
                    for (i = 1; i <= 6; i++)
                        inputheader[i - 1] = file.ReadLine();
                    file.Close();

                    // Read in the number of columns of the grid
                    firstline = inputheader[0].Split(' ');
                    // Each header line is split on single spaces, so the keyword is element 0 and
                    // runs of spaces become empty strings that m skips. For example "ncols   250"
                    // splits into "ncols", "", "", "250" and m stops at 3. A line with no space,
                    // such as one separated by a tab only, throws IndexOutOfRangeException, which
                    // the catch below handles.
                    m = 1;
                    while (firstline[m] == "")
                        m++;
                    nc = int.Parse(firstline[m]);

                    // Read in the number of rows of the grid
                    firstline = inputheader[1].Split(' ');
                    m = 1;
                    while (firstline[m] == "")
                        m++;
                    nr = int.Parse(firstline[m]);

                    // Read in the X coordinate of the grid
                    firstline = inputheader[2].Split(' ');
                    m = 1;
                    while (firstline[m] == "")
                        m++;
                    // Parsing uses the invariant culture, so the header must use a dot as decimal
                    // separator whatever the system settings.
                    xcoord = Double.Parse(firstline[m], System.Globalization.CultureInfo.InvariantCulture);

                    // Read in the Y coordinate of the grid
                    firstline = inputheader[3].Split(' ');
                    m = 1;
                    while (firstline[m] == "")
                        m++;
                    ycoord = Double.Parse(firstline[m], System.Globalization.CultureInfo.InvariantCulture);

                    // Read in the grid spacing of the grid
                    firstline = inputheader[4].Split(' ');
                    m = 1;
                    while (firstline[m] == "")
                        m++;
                    // One cell size serves both directions. It also converts the segment length
                    // into cells and rows and columns into coordinates.
                    dx = Double.Parse(firstline[m], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Any parse or index error in the header ends up here and aborts before arrays
                    // are allocated.
                    MessageBox.Show("There is a problem with the header of the DEM file");
                    input_data_error = true;
                    return;
                }

                // declaration of dynamically allocated memory

                if (makematrices() != 1)
                    Console.WriteLine("memory declaration unsuccessful");

                // now read the data itself
                y = l = kar = 0;
                temp = 0;
                if (!File.Exists(filename))
                {
                    MessageBox.Show("No such DEM data file..");
                    input_data_error = true;
                }
                else
                {
                    // Second pass over the same file: the six header lines are read and discarded
                    // so that data starts at line seven.
                    StreamReader file = File.OpenText(filename);
                    for (i = 1; i <= 6; i++)
                        input_result_string = file.ReadLine();	//reads in header of 6 lines
                    l = 0;
                    while ((input_result_string = file.ReadLine()) != null)
                    {
                        // Values are separated by single spaces and empty parts are skipped. kar <
                        // nc drops any value past the header's column count, and each text line
                        // fills grid row l.
                        full_line = input_result_string.Split(' ');
                        kar = 0;	//pixels/cols

                        for (m = 0; m <= full_line.Length-1; m++)	//for all columns
                        {
                            if (full_line[m] != "" && kar < nc)
                            {
                                temp = Double.Parse(full_line[m], System.Globalization.CultureInfo.InvariantCulture);
                                dtm[l, kar] = temp;
                                kar++;

                                //Check whether grid contains only integers. If not, set int_input to zero. 
                                if (temp - System.Math.Round(temp) != 0)
                                {
                                    // Reached for values such as 12.5, where 12.5 minus
                                    // Math.Round(12.5) is 12.5 - 12 = 0.5, which is not zero.
                                    int_input = 0;
                                }
                            }
                        }
                        l++;
                    }
                    file.Close();

                    //Write warning in case the input grid contains integer values only
                    if (int_input == 1)
                        MessageBox.Show("Warning: Digital Elevation Model may only contain integer values\n LAPSUS can proceed, but may experience problems");
                }
            }
        }

        //-----------------------------------
        //   READ IN INTEGER file 
        //-----------------------------------

        void read_integer(string filename, int[,] map)
        {
            // Fills map with integers from an ASCII grid, using nc from the DEM as column limit.
            // The file's own header is skipped and not compared with the DEM's. A value that is
            // not integer text, such as 3.0, shows a message, sets input_data_error and stops
            // reading.
            string input_result_string;
            int n = 0, k, l, char_ptr;
            StreamReader file;
            string[] full_line;

            if (!File.Exists(filename))
            {
                MessageBox.Show("No such data file " + filename);
                input_data_error = true;
            }
            else
            {
                file = File.OpenText(filename);
                // z is a shared field, used here as the counter for both the header lines and the
                // values of each line.
                for (z = 1; z <= 6; z++)
                    input_result_string = file.ReadLine();	//reads in header of 6 lines
                l = 0;
                while ((input_result_string = file.ReadLine()) != null)  //for all lines
                {
                    full_line = input_result_string.Split(' ');
                    k = char_ptr = 0;	//pixels/cols
                    for (z = 0; z <= full_line.Length-1; z++)	//for all columns
                    {
                        // Same layout rule as the DEM reader: single-space separators, empty parts
                        // skipped, and at most nc values per row.
                        if (full_line[z] != "" && k < nc)
                        {
                            try
                            {
                                n = Int32.Parse(full_line[z]);
                            }
                            catch
                            {
                                MessageBox.Show("Incorrect content " + full_line[z] + " in file " + filename);
                                input_data_error = true;
                                return;
                            }
                            // Row l follows the line count, so the watershed grid must list its
                            // rows in the same order as the DEM.
                            map[l, k] = n;
                            k++;
                        }
                    }
                    l++;
                }
                file.Close();
            }

        }

        //-----------------------------------
        //   OUTPUT INTEGER file 
        //-----------------------------------

        void out_integer(string outputfile, int[,] output)
        {
            // Writes an integer grid as an ASCII grid with the DEM header copied verbatim. Each
            // row goes on one text line with a space after every value, including the last, and a
            // newline character at the end. The relative file name puts the file in the current
            // directory and replaces any earlier file of that name.
            int i, j, k;
            using (StreamWriter file = new StreamWriter(outputfile))
            {
                for (i = 0; i <= 5; i++)
                {
                    file.Write(inputheader[i]);
                    file.Write("\n");
                }

                // write out grid
                for (j = 0; j < nr; j++)
                {
                    for (k = 0; k < nc; k++)
                    {
                        file.Write(output[j, k]);
                        file.Write(" ");
                    }
                    file.Write("\n");
                }
            }
            
        }	//output integer

        //write file with all t-lines

        void write_vectorfile(string outputfile)
        {
            Console.WriteLine(" writing T-vector output files \n");
            // Writes one space-separated line per filled vector entry under a fixed column header.
            // The vector number written is the entry's index, counted across all watersheds rather
            // than restarting for each one.
            int i = 0;
            using (StreamWriter file = new StreamWriter(outputfile))
            {
                file.WriteLine("watershed(#) vector(#) row(#) col(#) xcoord(m) ycoord(m) T(-) Da(cells) Dd(cells) tangent(-) tangent(degrees)");
                for (i = 0; i < vector_counter; i++)
                {
                    file.Write(zonevector[i]+" ");
                     file.Write(i+" ");
                     file.Write(rowvector[i]+" ");
                     file.Write(colvector[i]+" ");
                     // Doubles become text with the current culture, so the decimal separator
                     // follows system settings, unlike the invariant-culture input parsing.
                     file.Write(xcoordvector[i]+" ");
                     file.Write(ycoordvector[i]+" ");
                     file.Write(sizevector[i]+" ");
                     file.Write(davector[i]+" ");
                     file.Write(ddvector[i] +" ");
                     file.Write(tangentvector[i]+" ");
                     file.Write(degreesvector[i]);
                    file.WriteLine();
                }
            }
            
            
            Console.WriteLine(" T-vector output file ready \n");
        }

        /// <summary>
        /// Rounds half up to the given number of decimals and returns an int. With places = 0, 2.5
        /// gives floor(3.0) = 3 and -2.5 gives floor(-2.0) = -2. Convert.ToInt32, used elsewhere,
        /// rounds halves to even instead, so it turns 2.5 into 2.
        /// </summary>
        int round(double num, int places)
        {
            double t;
            double x = Math.Pow(10, places);
            t=Math.Floor(num * x + .5);
            t = t / x;
            return Convert.ToInt32(t);
        }

        //calculation procedure
        //the procedure calc_midline calculates the midpoint along the backbone of the watershed: midline
        void calc_midline()
        {
            // For each watershed, finds the outlet as its lowest cell and the cell farthest from
            // it, then walks the straight line between them one cell per step along the longer
            // axis. At each step it moves the point sideways into the watershed if it lies
            // outside, measures the watershed's width perpendicular to the line there, and marks
            // the middle of that width in midline. There is one mark per step and marks need not
            // touch, which is why interpolate_line joins them afterwards.
            int a, c, d, e, f, g, h, k, ii, zi, ss;
            double m, value, dist, ya, xa;
            int n = 0;
            // determining outlet of the watershed: the outlet is considered to be in the pixel with the lowest elevation within the zone
            Console.WriteLine(" calculating midlines\n");

            // a runs over watershed numbers 1 to nzone-1; a number with no cells is reported and
            // skipped.
            for (a = 1; a < nzone; a++)	//run through data for all zones
            {
                // Watershed number 3000009 is skipped here, in define_drainage_channel and in
                // calculate_vectors.
                if (a != 3000009)
                {	// value 3000009 was introduced to allow stupid CPROG.EXE to reckognise the smallest catchment in the Skunk Creek example. 
                    // Value is highly improbable coincidence.
                    Console.WriteLine("   working on zone " + a);
                    // Starts above any expected elevation. The strict < keeps the first lowest
                    // cell in row-major order when several share the minimum.
                    m = 999999999;//lowest value indicates lowest elevation
                    n = 0;	//flagvariabelendeel
                    for (row = 0; row < nr; row++)	//in row en col x coördinaat zoekt door te lopen over de hoogtegevens(db[]) en van de desbetreffende waarde(min)
                        for (col = 0; col < nc; col++)
                            if (zone[row, col] == a)
                            {
                                n = 1;
                                if (dtm[row, col] < m)	//kleinste uitvoer en in het geval kleiner dan het minimum gaat dit vervangen worden
                                {
                                    m = dtm[row, col];
                                    rowoutlet[a] = row;	// x	indication for outlet of catchment
                                    coloutlet[a] = col;	// y
                                }
                            }
                    if (n == 1)	//zone a bestaat
                    // definition maximum distance to outlet
                    {
                        // Euclidean distance in cells from the outlet, with the first cell at the
                        // greatest distance winning ties. Starting at -1 lets the outlet itself
                        // qualify, so a one-cell watershed gets its outlet as farthest cell.
                        dist = -1;
                        for (row = 0; row < nr; row++)	//for all rows
                            for (col = 0; col < nc; col++)	//and columns
                                if (zone[row, col] == a)	// in that pixel lies the same number for zone a
                                    if (Math.Sqrt((row - rowoutlet[a]) * (row - rowoutlet[a]) + (col - coloutlet[a]) * (col - coloutlet[a])) > dist)
                                    {	//if distance is greater than dist, then new distance
                                        dist = Math.Sqrt((row - rowoutlet[a]) * (row - rowoutlet[a]) + (col - coloutlet[a]) * (col - coloutlet[a]));
                                        rowmaxdist[a] = row;
                                        colmaxdist[a] = col;
                                    }
                        // if the farthest pixel lies in the same column as the outlet, a very steep slope is used
                        if (colmaxdist[a] == coloutlet[a])
                            m = 9999999999d;
                        else
                            m = Convert.ToDouble(rowmaxdist[a] - rowoutlet[a]) / (colmaxdist[a] - coloutlet[a]);
                        //determine slope of line in graph of catchment
                        ya = -m;
                        // m is the line's change in rows per column. For outlet (10,10) and
                        // farthest cell (4,13), m = -6/3 = -2, and ya = -m = 2 serves as the
                        // column change per row across the line. ii is the column distance from
                        // the farthest cell back to the outlet and zi the row distance out to it:
                        // here ii = -3 and zi = -6, so ss, the larger magnitude, is 6 steps.
                        ii = coloutlet[a] - colmaxdist[a];
                        zi = rowmaxdist[a] - rowoutlet[a];
                        if (Math.Abs(ii) > Math.Abs(zi))
                            ss = Math.Abs(ii);
                        else
                            ss = Math.Abs(zi);
                        row = rowoutlet[a];
                        col = coloutlet[a];
                        //constructing the matrix

                        int vrrow = row, vrcol = col;
                        // The case applied depends on the axis and sign of the longer distance. In
                        // the example ss == -zi, so each step moves one row up and sets the column
                        // by proportion, col = 10 + h*(-3)/(-6) rounded by Convert.ToInt32, which
                        // reaches (4,13) at h = 6.
                        for (h = 1; h <= ss; h++)	//ss, the largest number of zi and ii in order to be able to measure over the outlet
                        {
                            row = vrrow;
                            col = vrcol;
                            if (ss == ii)
                            {
                                col--;
                                row = rowoutlet[a] + Convert.ToInt32(Convert.ToDouble(h) * zi / ii);
                            }
                            if (ss == -ii)
                            {
                                col++;
                                row = rowoutlet[a] - Convert.ToInt32(Convert.ToDouble(h) * zi / ii);
                            }
                            if (ss == -zi)
                            {
                                row--;
                                col = coloutlet[a] + Convert.ToInt32(Convert.ToDouble(h) * ii / zi);
                            }
                            if (ss == zi)
                            {
                                row++;
                                col = coloutlet[a] - Convert.ToInt32(Convert.ToDouble(h) * ii / zi);
                            }
                            // stepline records the raw point on the straight line, whether or not
                            // it lies inside watershed a.
                            stepline[row, col] = a;//main tvectorprocedure

                            // The step point is remembered so the next step starts from it and not
                            // from the sideways correction below.
                            vrrow = row;
                            vrcol = col;
                            // If the step point lies outside watershed a, the search moves outward
                            // along the perpendicular in both directions at once until either side
                            // reaches a cell of a. It stops with a warning if the probes leave the
                            // grid, and is skipped when the step point is already inside.
                            i = j = 0;
                            while (row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc &&
                                row - i >= 0 && row - i < nr && col - j >= 0 && col - j < nc && zone[row + i, col + j] != a && zone[row - i, col - j] != a)
                            {
                                // Perpendicular offsets: for a column-led line i counts rows and j
                                // = round(i*ya); for a row-led line j counts columns and i =
                                // round(j/ya). With ya = 2 and j = 1, 2, 3, this gives i =
                                // round(0.5) = 1, then 1, then round(1.5) = 2.
                                if (ss == ii)
                                {
                                    i++;
                                    j = round(i * ya, 0);
                                }
                                if (ss == -ii)
                                {
                                    i--;
                                    j = round(i * ya, 0);
                                }
                                if (ss == zi)
                                {
                                    j++;
                                    i = round(j / ya, 0);
                                }
                                if (ss == -zi)
                                {
                                    j--;
                                    i = round(j / ya, 0);
                                }
                                if (!(row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc &&
                                    row - i >= 0 && row - i < nr && col - j >= 0 && col - j < nc))
                                {
                                    Console.WriteLine("     warning: the shape of catchment " + a + " may cause instability");
                                    break;
                                }
                            }
                            // Jumps to whichever side was found inside a, checking the positive
                            // offset first, and then resets the offsets for the width search.
                            if (i != 0 || j != 0)
                            {
                                if (row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc && row - i >= 0 && row - i < nr && col - j >= 0 && col - j < nc)
                                {
                                    if (zone[row + i, col + j] == a)
                                    {
                                        row = row + i;
                                        col = col + j;
                                    }
                                    else
                                    {
                                        row = row - i;
                                        col = col - j;
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("     warning: the shape of catchment " + a + " may cause instability");
                                    break;
                                }
                                i = j = 0;
                            }
                            // sidestepline holds the step point after this correction.
                            sidestepline[row, col] = a;	//tvectorprocedure

                            // Width search, first direction: steps along the perpendicular from
                            // the corrected point while cells keep that point's zone value. c and
                            // d end up as the first offset that is outside the watershed or
                            // outside the grid.
                            while (row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc && zone[row + i, col + j] == zone[row, col])
                            {
                                // On every fifth step the cells crossed are drawn into lookline,
                                // giving a sample of the cross-lines.
                                if (h % 5 == 0) lookline[row + i, col + j] = a;
                                if (ss == ii)
                                {
                                    i++;
                                    j = Convert.ToInt32(i * ya);
                                    nb_ok = 1;
                                }
                                // nb_ok was set by the case that fired, so only one case moves the
                                // offset per pass; it is cleared at the end of the pass.
                                if (ss == -ii && nb_ok == 0)
                                {
                                    i--;
                                    j = Convert.ToInt32(i * ya);
                                    nb_ok = 1;
                                }
                                if (ss == zi && nb_ok == 0)
                                {
                                    j++;
                                    i = Convert.ToInt32(j / ya);
                                    nb_ok = 1;
                                }
                                if (ss == -zi && nb_ok == 0)
                                {
                                    j--;
                                    i = Convert.ToInt32(j / ya);
                                    nb_ok = 1;
                                }
                                nb_ok = 0;
                                if (row + i < 0 || row + i >= nr || col + j < 0 || col + j >= nc)
                                {
                                    Console.WriteLine(" catchment " + a + " extends until the edge of the grid");
                                    break;
                                }
                            }//while
                            c = i;
                            d = j;
                            i = j = 0;

                            // Second direction, the mirror of the first, ending at offsets e and
                            // f; this loop stops at the grid edge through its own condition.
                            while (row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc && zone[row + i, col + j] == zone[row, col])
                            {
                                if (h % 5 == 0) lookline[row + i, col + j] = a;
                                if (ss == ii)
                                {
                                    i--;
                                    j = Convert.ToInt32(i * ya);
                                    nb_ok = 1;
                                }
                                if (ss == -ii && nb_ok == 0)
                                {
                                    i++;
                                    j = Convert.ToInt32(i * ya);
                                    nb_ok = 1;
                                }
                                if (ss == zi && nb_ok == 0)
                                {
                                    j--;
                                    i = Convert.ToInt32(j / ya);
                                    nb_ok = 1;
                                }
                                if (ss == -zi && nb_ok == 0)
                                {
                                    j++;
                                    i = Convert.ToInt32(j / ya);
                                    nb_ok = 1;
                                }
                                nb_ok = 0;
                            }//while
                            e = i;
                            f = j;
                            // The midline cell is the corrected point shifted by half the summed
                            // offsets, with integer division truncating toward zero. Edges at +4
                            // and -2 rows give row + (4 + -2)/2 = row + 1.
                            g = row + (c + e) / 2;
                            k = col + (d + f) / 2;
                            midline[g, k] = a;
                        }//for
                        Console.WriteLine("   zone " + a + " finished");
                    }
                    else
                        Console.WriteLine("   zone " + a + " not present in dataset ");
                }
            }
            Console.WriteLine(" writing intermediate outputs");
        }
        /// <summary>
        /// Turns one watershed's scattered marks in line into a connected path. Starting at the
        /// outlet, it repeatedly finds the nearest unvisited mark within a square window, draws a
        /// straight run of cells to it and moves there, until it reaches the farthest cell. Visited
        /// and drawn cells are stored negated so they are not chosen again, and every cell is made
        /// positive at the end.
        /// </summary>
        void interpolate_line(int[,] line)	//this works on any line on watershedlevel, such as midline and flowline
        {
            // Half-width of the search window in cells. It doubles when the window holds no
            // unvisited mark and halves when the chosen mark is close: 10 becomes 5, then 2 by
            // Convert.ToInt32(2.5) = 2, where halving stops. The value carries over from one
            // watershed to the next.
            int linespcng = 10;
            double maxr = 0, maxr2 = 0, x3 = 0, y3 = 0;
            int ok = 0, p = 0, zone_number, _h, i, j, found, zi, ii, ger, di, dj;
            double r;
            double distance, sl, m;

            Console.WriteLine(" interpolating midlines");

            for (zone_number = 1; zone_number < nzone; zone_number++)	//for all zones
            {
                ok = 0;
                for (row = 0; row < nr; row++)
                    for (col = 0; col < nc; col++)
                        if (zone[row, col] == zone_number)
                        {
                            ok = 1;
                        }
                if (ok == 1)
                {
                    Console.WriteLine("   interpolating midline for catchment " + zone_number);
                    row = rowoutlet[zone_number];
                    col = coloutlet[zone_number];
                    // The outlet and farthest cell are always marked, so the walk has a start and
                    // a target even if the marks missed them.
                    line[row, col] = zone_number;//outlet
                    line[rowmaxdist[zone_number], colmaxdist[zone_number]] = zone_number;//max distance2outlet
                    // The walk ends only when the current cell is the farthest cell.
                    while (row != rowmaxdist[zone_number] || col != colmaxdist[zone_number])
                    {
                        r = 99999;	//hoog in verband met argumentgrootheden

                        x3 = row;
                        y3 = col;	//begin plek
                        ii = 0;
                        zi = 0;
                        // Scans the whole window for positive marks of this watershed and keeps
                        // the nearest by Euclidean distance, taking the first found in scan order
                        // on ties. ii and zi track the largest positive row and column offsets
                        // among successive nearer candidates.
                        for (i = -linespcng; i < linespcng + 1; i++)
                        {
                            for (j = -linespcng; j < linespcng + 1; j++)
                            {
                                if (row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc && !(i == 0 && j == 0))	//controle bovenkant en onderkant van deze gridkolom (higher and lower)
                                {
                                    if (line[row + i, col + j] == zone_number)
                                    {
                                        distance = Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2));
                                        if (distance < r)
                                        {
                                            r = distance;
                                            x3 = row + i;
                                            y3 = col + j;
                                            if (i > ii)
                                                ii = i;
                                            if (j > zi)
                                                zi = j;
                                        }
                                    }
                                }
                            }
                        }//dit is om aan de hand van de punten (zooveel mogelijk punten en minst mogelijk extra's in kruising buurpunten punten
                        if (r == 99999)
                            linespcng *= 2;

                        else
                        {
                            // When both tracked offsets are under half the window and the window
                            // is wider than 2, the window is halved.
                            if (ii < linespcng * 0.5 && zi < linespcng * 0.5 && linespcng > 2)
                                linespcng = Convert.ToInt32(linespcng * 0.5);
                            // sl is rows per column toward the target; a target in the same column
                            // gets a very large value instead of a division by zero.
                            if (col == y3)
                                sl = 999999999999d;

                            else
                                sl = (x3 - row) / (y3 - col);//terrein helling

                            di = (int)(x3 - row);
                            dj = (int)(y3 - col);

                            // The current cell is negated so it cannot be chosen as a target
                            // again.
                            if (line[row, col] > 0) line[row, col] *= -1;

                            // ger, the larger of |di| and |dj|, picks the axis that advances one
                            // cell per pass, while the other coordinate follows by proportion.
                            // From (10,10) to (14,12): di = 4, dj = 2, sl = 2, and i = 1 to 4
                            // gives j = round(0.5) = 1, 1, round(1.5) = 2, 2, ending on the
                            // target.
                            if (Math.Abs(dj) > Math.Abs(di)) ger = Math.Abs(dj);
                            else ger = Math.Abs(di);
                            i = j = 0;
                            while (row + i != x3 || col + j != y3)
                            {
                                nb_ok = 0;
                                if (ger == di)
                                {
                                    i++;
                                    j = round(i / sl, 0);
                                    nb_ok = 1;
                                }
                                if (ger == -di && nb_ok == 0)
                                {
                                    i--;
                                    j = round(i / sl, 0);
                                    nb_ok = 1;
                                }
                                if (ger == dj && nb_ok == 0)
                                {
                                    j++;
                                    i = round(j * sl, 0);
                                    nb_ok = 1;
                                }
                                if (ger == -dj && nb_ok == 0)
                                {
                                    j--;
                                    i = round(j * sl, 0);
                                    nb_ok = 1;
                                }
                                nb_ok = 0;
                                // Each drawn cell, the target included, becomes negative to mark
                                // it visited.
                                line[row + i, col + j] = -zone_number;
                            }
                        }
                        // Moves to the target and searches again from there.
                        row = (int)x3;
                        col = (int)y3;

                    }
                    Console.WriteLine("   interpolated midline for catchment " + zone_number);
                }
                else
                    Console.WriteLine("   catchment " + zone_number + " not in dataset ");
              
            }
            // Restores positive values so the grid again holds plain watershed numbers for output
            // and for calculate_vectors.
            for (row = 0; row < nr; row++)
                for (col = 0; col < nc; col++)
                {
                    if (line[row, col] < 0)
                        line[row, col] = -line[row, col];
                }
            Console.WriteLine(" finished interpolating lines\n");
        }
        /// <summary>
        /// Traces a flowline per watershed from the farthest cell down to the outlet's elevation.
        /// Each step moves to the cell of the same watershed, within a square window of half-width
        /// k, with the largest elevation drop from the current cell. The window starts at one cell
        /// and grows by one whenever it holds no lower cell of the watershed, so flats and pits are
        /// crossed by jumping and the path can have gaps, which interpolate_line fills.
        /// </summary>
        void define_drainage_channel()
        {
            double maxr;
            int zone_number, found2, dodo2 = 0, ii, zi, h;
            double r;
            double distance;
            //tvector: find flowline

            int k, l;

            Console.WriteLine(" defining drainage channel\n");
            for (zone_number = 1; zone_number < nzone; zone_number++)//all zones
                if (zone_number == 3000009)	//for SkunkCreek data zone number sometimes crashes the system or leads to a infinite loop. Don't know why
                {
                }

                else
                {
                    Console.WriteLine("   working on zone " + zone_number);
                    found2 = 0;
                    for (row = 0; row < nr; row++)
                        for (col = 0; col < nc; col++)
                        {
                            if (zone[row, col] == zone_number)
                            {
                                found2 = 1;
                            }
                        }
                    if (found2 == 1)
                    {
                        int x3, y3, x_best = 0, y_best = 0;
                        // The trace starts at the farthest cell found by calc_midline.
                        row = rowmaxdist[zone_number];//start at the maximum distance2outlet, work towards the outlet (stream order dependent?)
                        col = colmaxdist[zone_number];
                        flowline[row, col] = zone_number;
                        k = 1;	//aantal keten in dat gebied
                        // Stops once the current elevation is not above the outlet's; since the
                        // outlet is the watershed's lowest cell, reaching any cell at that
                        // elevation ends the trace.
                        while (dtm[row, col] > dtm[rowoutlet[zone_number], coloutlet[zone_number]])//while above the outlet: at its height, the outlet included, nothing lies lower
                        {
                            maxr = 0;
                            x_best = 0;
                            y_best = 0;
                            l = 0;
                            for (ii = -k; ii < k + 1; ii++)	// k initiate 1/ii, jj-coordinates
                            {
                                for (zi = -k; zi < k + 1; zi++)	//ook k, zi ii? toch anders dan distfunction
                                    if (row + ii >= 0 && row + ii < nr && col + zi >= 0 && col + zi < nc && !(ii == 0 && zi == 0))	//controle bovenkant en onderkant van deze gridkolom (higher and lower)
                                    {
                                        if (zone[row + ii, col + zi] == zone_number)	//deze half regel heel belangrijk voor weergave stroomlijnen maw volledig bepalend
                                        {
                                            // The drop is a raw elevation difference, not divided
                                            // by distance, so in a widened window a farther cell
                                            // with a larger drop beats a nearer one. From 105 with
                                            // neighbours at 104 and 102, drops of 1 and 3 select
                                            // the 102 cell, and the first cell in scan order wins
                                            // ties.
                                            r = dtm[row, col] - dtm[row + ii, col + zi];//higher ones become negative
                                            if (r > maxr)	//searching for a minimum of all pixels
                                            {
                                                maxr = r;
                                                x_best = ii;
                                                y_best = zi;
                                            }
                                        }
                                    }//for
                            }//henceforth all six cases for the filled demsituation
                            // maxr starts at 0, so cells at equal height never count as a step and
                            // only widen the window.
                            if (x_best == 0 && y_best == 0)	//flat then
                                k++;
                            else
                            {

                                row += x_best;
                                col += y_best;
                                flowline[row, col] = zone_number;	//flowline is zone_number (for a certain zone), first krijgt dezelfde getalwaarde als zijn zone.
                                // After a successful step the window returns to one cell.
                                k = 1;
                            }//endwhile
                        }
                        Console.WriteLine("   zone " + zone_number + " finished");
                    }
                    else
                        Console.WriteLine("   zone " + zone_number + " not present in dataset");
                }
            Console.WriteLine(" writing intermediate outputs\n");
            //end of definefunction

        }	//define_drainage c


        /// <summary>
        /// Walks each watershed's flowline from the outlet toward the farthest cell in segments of
        /// about segment_length cells. At each segment midpoint it probes outward on both sides
        /// across the segment, recording the distance to the nearest midline cell (da) and to the
        /// first cell outside the watershed (dd). Each segment yields one vector entry with T = da
        /// / (da + dd), the midpoint's map coordinates and a bearing toward the outside cell.
        /// </summary>
        void calculate_vectors()
        {
            double a;
            double dd = 0.0, da = 0.0;
            double maxi, tan;
            int zone_number, ii, ii_best, j_best, midrow, midcol, ss, magn, alpha, beta, db;
            int found;
            bool found2, stop_search, found_da, found_dd, fumble;
            int nalpha = 0, nbeta = 0;

            //clean up line array for the last time

            for (row = 0; row < nr; row++)
                for (col = 0; col < nc; col++)
                    lookline[row, col] = 0;
            // Converts metres to cells: 100 m with 25 m cells gives 4. The field is overwritten
            // here, and button1_Click reads it from the text box again on every run.
            segment_length = segment_length / dx;
            Console.WriteLine(" calculating T-vectors - segments of " + segment_length + " cells \n");
            vector_counter = 0;


            for (zone_number = 1; zone_number < nzone; zone_number++)
                if (zone_number == 3000009)
                {	//for SkunkCreek data zone number sometimes crashes the system or leads to a infinite loop. Don't know why
                }
                else
                {
                    Console.WriteLine("   working on zone " + zone_number);
                    found = 0;
                    for (row = 0; row < nr; row++)
                        for (col = 0; col < nc; col++)
                        {
                            if (zone[row, col] == zone_number)
                            {
                                found = 1;
                            }
                        }

                    if (found == 1)
                    {
                        row = rowoutlet[zone_number];
                        col = coloutlet[zone_number];
                        // Flowline cells already taken by a segment are negated; the outlet is
                        // marked first so it is never taken as a segment end.
                        flowline[row, col] = -zone_number;	//mark the outlet as visited

                        found2 = false;
                        // Each pass of this loop builds one segment and one vector, until a
                        // segment ends on the farthest cell.
                        while (!found2)
                        {
                            a = 0;
                            ii = 0;
                            ii_best = j_best = 0;
                            stop_search = false;
                            maxi = 0;

                            // The search square grows by one ring per pass (ii = 1, 2, ...), and
                            // every unvisited flowline cell inside it is taken. a holds the
                            // distance of the last cell taken, so the segment closes once that
                            // distance reaches segment_length cells.
                            while (a < segment_length && !found2)
                            {
                                ii++;
                                da = 0;
                                dd = 0;

                                for (i = -ii; i < ii + 1; i++)//vanaf segmentvortex maar is wijder
                                {
                                    for (j = -ii; j < ii + 1; j++)
                                    {
                                        if (row + i >= 0 && row + i < nr && col + j >= 0 && col + j < nc && !(i == 0 && j == 0))
                                            if (flowline[row + i, col + j] == zone_number)
                                            {
                                                a = Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2));

                                                flowline[row + i, col + j] = -zone_number;
                                                // maxi stays 0, so every cell taken replaces the
                                                // segment end, and the end is the last flowline cell
                                                // met in row-by-row scan order.
                                                if (a > maxi)
                                                {
                                                    ii_best = i;
                                                    j_best = j;
                                                }
                                            }
                                        // Checked after each cell of the scan: once the segment
                                        // end is the farthest cell, both the segment and this
                                        // watershed's walk end.
                                        if ((row + ii_best) == rowmaxdist[zone_number] && (col + j_best) == colmaxdist[zone_number])
                                        {
                                            found2 = true;
                                            stop_search = true;
                                            break;
                                        }
                                    }
                                    if (stop_search) break;
                                }
                            }
                            // tan is rows per column along the segment; a purely vertical segment
                            // gets a very large value.
                            if (j_best == 0)
                                tan = 999999999999d;//wordt gebruikt om divide by 0
                            else
                                tan = Convert.ToDouble(ii_best) / j_best;
                            // Integer division truncates toward zero: an end offset of (-5, 3)
                            // puts the midpoint at (row - 2, col + 1).
                            midrow = row + ii_best / 2;	//midpoint of the segment
                            midcol = col + j_best / 2;
                            // lookline was cleared at the start of this method, so it now holds
                            // only segment midpoints and cross-lines.
                            lookline[midrow, midcol] = zone_number;
                            if (Math.Abs(j_best) > Math.Abs(ii_best))
                                ss = Math.Abs(j_best);
                            else
                                ss = Math.Abs(ii_best);
                            // Cross-line search: (i, j) steps along the segment on its longer axis
                            // and is turned a quarter turn to point across the segment. It is
                            // probed on one side, negated and probed on the other, then turned
                            // back so the along-segment count continues. The loop runs until both
                            // the midline and the outside of the watershed are found, or both
                            // probes fall off the grid in the same pass.
                            i = j = 0;
                            found_da = false;
                            found_dd = false;
                            fumble = false;
                            nalpha = nbeta = 0;
                            while (!found_da || !found_dd)
                            {
                                magn = 0;
                                if (ss == ii_best)
                                {
                                    i++;
                                    j = round(i / tan, 0);
                                    magn = 1;
                                }
                                if (ss == -ii_best && magn == 0)
                                {
                                    i--;
                                    j = round(i / tan, 0);
                                    magn = 1;
                                }
                                if (ss == j_best && magn == 0)
                                {
                                    j++;
                                    i = round(j * tan, 0);
                                    magn = 1;
                                }
                                if (ss == -j_best && magn == 0)
                                {
                                    j--;
                                    i = round(j * tan, 0);
                                    magn = 1;
                                }
                                // The quarter turn maps (i, j) to (j, -i): an along-segment step
                                // (1, 2) gives the probe offset (2, -1), which is perpendicular
                                // because 1*2 + 2*(-1) = 0.
                                db = i;
                                i = j;
                                j = -db;//omkeringstruuk
                                if (midrow + i >= 0 && midrow + i < nr &&
                                    midcol + j >= 0 && midcol + j < nc)
                                {
                                    fumble = false;
                                    lookline[midrow + i, midcol + j] = zone_number;	//the secante!
                                    // Each probe checks its 3x3 neighbourhood. The first midline
                                    // cell seen sets da and the first cell of another zone sets
                                    // dd, both as the probe's distance from the midpoint, and
                                    // nalpha and nbeta keep that outside cell's row and column
                                    // offset for the bearing.
                                    for (alpha = -1; alpha < 2; alpha++)
                                        for (beta = -1; beta < 2; beta++)
                                            if (midrow + i + alpha >= 0 && midrow + i + alpha < nr &&
                                                midcol + j + beta >= 0 && midcol + j + beta < nc)
                                            {
                                                if (midline[midrow + i + alpha, midcol + j + beta] == zone_number && !found_da)
                                                {
                                                    da = Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2));
                                                    found_da = true;
                                                }
                                                if (zone[midrow + i + alpha, midcol + j + beta] != zone_number && !found_dd)
                                                {
                                                    dd = Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2));
                                                    nalpha = i + alpha;
                                                    nbeta = j + beta;
                                                    found_dd = true;
                                                    Console.WriteLine(" 1 found divide for " + midrow + " " + midcol + " at i+alpha " + (i + alpha) + " j+beta " + (j + beta));
                                                }
                                            }//search a 9 pixel grid around the point on the line for the midline and the divide
                                }
                                else
                                    fumble = true;
                                // Same probe on the opposite side of the midpoint.
                                i = -i;           //invert
                                j = -j;
                                if (midrow + i >= 0 && midrow + i < nr &&
                                    midcol + j >= 0 && midcol + j < nc)
                                {
                                    fumble = false;
                                    lookline[midrow + i, midcol + j] = zone_number;
                                    for (alpha = -1; alpha < 2; alpha++)
                                        for (beta = -1; beta < 2; beta++)
                                            if (midrow + i + alpha >= 0 && midrow + i + alpha < nr &&
                                                midcol + j + beta >= 0 && midcol + j + beta < nc)
                                            {
                                                if (midline[midrow + i + alpha, midcol + j + beta] == zone_number && !found_da)
                                                {
                                                    da = Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2));
                                                    found_da = true;
                                                }
                                                if (zone[midrow + i + alpha, midcol + j + beta] != zone_number && !found_dd)
                                                {
                                                    dd = Math.Sqrt(Math.Pow(i, 2) + Math.Pow(j, 2));
                                                    nalpha = i + alpha;
                                                    nbeta = j + beta;
                                                    found_dd = true;
                                                    Console.WriteLine(" 2 found divide for " + midrow + " " + midcol + " at i+alpha " + (i + alpha) + " j+beta " + (j + beta));
                                                }
                                            }
                                }
                                else
                                {
                                    // fumble is still set only if the first probe of this pass was
                                    // also off the grid, so the search is abandoned once both
                                    // sides have left the grid; da or dd may then still be 0.
                                    if (fumble)
                                    {
                                        Console.WriteLine("     this line is not crossing the midline - skipping to the next segment\n");
                                        break;
                                    }
                                    fumble = true;
                                }
                                // Turning (-j, i) by the same quarter turn gives back (i, j), the
                                // along-segment step, for the next pass.
                                db = i;
                                i = j;
                                j = -db;//omkeringstruuk
                            }

                            // dd now spans divide plus midline distance, so T = da / dd: da = 3
                            // and dd = 7 give dd = 10 and T = 0.3.
                            dd += da;	//adding of distance to backbone(da) to the distance to watershed divide(dd)

                            zonevector[vector_counter] = zone_number;
                            rowvector[vector_counter] = midrow;
                            colvector[vector_counter] = midcol;
                            // Midpoint map coordinates from the header origin; rows count down
                            // from the top of the grid, so y grows as nr - midrow grows.
                            xcoordvector[vector_counter] = xcoord + midcol * dx;
                            ycoordvector[vector_counter] = ycoord + (nr - midrow) * dx;
                            // With da and dd both still 0 the double division gives NaN.
                            sizevector[vector_counter] = da / dd;
                            davector[vector_counter] = da;
                            ddvector[vector_counter] = dd;
                            // Tangent of the direction to the outside cell, with rows negated so
                            // that north is positive; an offset due north or south gets a very
                            // large value.
                            if (nbeta == 0)
                                tangentvector[vector_counter] = 99999999999d;
                            else
                                tangentvector[vector_counter] = Convert.ToDouble(-nalpha) / nbeta;
                            // The bearing runs clockwise from north: atan gives the angle from
                            // east and 90 minus it gives the bearing. The value is then moved into
                            // 180 to 360 and reduced by 180 when the outside cell lies east (nbeta
                            // > 0). Offset (-2, 2), up and right, gives tangent 1, atan 45,
                            // bearing 45, moved to 225 and back to 45, north-east; offset (2, -2)
                            // stays at 225, south-west.
                            degreesvector[vector_counter] = Math.Atan(tangentvector[vector_counter]) / Math.PI * 180.0;
                            degreesvector[vector_counter] = -degreesvector[vector_counter] + 90.0;
                            if (degreesvector[vector_counter] < 0)
                                degreesvector[vector_counter] += 360;
                            if (degreesvector[vector_counter] < 180)
                                degreesvector[vector_counter] += 180;
                            if (nbeta > 0)
                            {
                                Console.WriteLine("Flipping tangent " + tangentvector[vector_counter] + " with deg " + degreesvector[vector_counter] + " - i = " + nalpha + " j = " + nbeta);
                                degreesvector[vector_counter] -= 180;
                            }
                            if (nbeta < 0)
                            {
                                Console.WriteLine("Keeping tangent " + tangentvector[vector_counter] + " at deg " + degreesvector[vector_counter] + " - i = " + nalpha + " j = " + nbeta);
                            }
                            // Due north or south: an outside cell above (nalpha < 0) gives 0
                            // degrees and anything else 180, including the case where no outside
                            // cell was found and both offsets are still 0.
                            if (nbeta == 0)
                                if (nalpha < 0)
                                {
                                    Console.WriteLine("Making tangent " + tangentvector[vector_counter] + " with deg " + degreesvector[vector_counter] + " into pure north (0) - i = " + nalpha + " j = " + nbeta);
                                    degreesvector[vector_counter] = 0;
                                }
                                else
                                {
                                    Console.WriteLine("Making tangent " + tangentvector[vector_counter] + " with deg " + degreesvector[vector_counter] + " into pure south (180)- i = " + nalpha + " j = " + nbeta);
                                    degreesvector[vector_counter] = 180;
                                }
                            // The next segment starts where this one ended.
                            row += ii_best;
                            col += j_best;
                            vector_counter++;
                        }
                        Console.WriteLine("   zone " + zone_number + " finished ");
                    }
                    else
                        Console.WriteLine("   zone " + zone_number + " not present in dataset");
                }
            // Restores positive flowline values so the grid again holds plain watershed numbers
            // for output.
            for (row = 0; row < nr; row++)
                for (col = 0; col < nc; col++)
                    if (flowline[row, col] < 0)
                        flowline[row, col] *= -1;
          
            Console.WriteLine(" writing final outputs - a total of " + vector_counter + " vectors found");
        }

        #region file dialog callers
        /// <summary>
        /// Clicking the DEM box opens a file picker in workdir with .asc files listed first;
        /// cancelling leaves the box unchanged.
        /// </summary>
        private void dtm_textbox_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.InitialDirectory = workdir;
            theDialog.Filter = "Ascii grids (*.asc)|*.asc|All files (*.*)|*.*";
            theDialog.FilterIndex = 1;
            theDialog.RestoreDirectory = false;

            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                dtm_textbox.Text = theDialog.FileName;
            }
        }

        /// <summary>
        /// Same picker for the watershed grid, filling the watershed box.
        /// </summary>
        private void watershed_textbox_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.InitialDirectory = workdir;
            theDialog.Filter = "Ascii grids (*.asc)|*.asc|All files (*.*)|*.*";
            theDialog.FilterIndex = 1;
            theDialog.RestoreDirectory = false;

            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                watershed_textbox.Text = theDialog.FileName;
            }

        }
        #endregion
    }
}
