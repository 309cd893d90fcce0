/*
 * Loads market rates into the shared dictionaries in Variables, either from a comma-separated file
 * or from one typed spot or index value. The user picks a file with button2_Click, then chooses an
 * exchange radio button and the cbcmmtm or cmbspot check boxes. Changing any of these calls
 * updatecombo, which refills comboBox1 with symbols from the open F&O positions. button1_Click
 * copies the chosen symbol and value into INDX and INVALUE and then calls updaterate2. updaterate2
 * reads the file in parallel, sets Ltp or SpotLtp on the matching entries, and then applies the
 * typed spot value. Rows that fail to parse or match are skipped without notice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using RMS.Global;
using RMS.Reports;

namespace RMS.UI.Master
{
    public partial class frmUpdaterate : Form
    {
        /// <summary>
        /// Symbol taken from comboBox1 by button1_Click just before updaterate2 runs; the spot
        /// section of updaterate2 matches positions on this value.
        /// </summary>
        string INDX;
        string INVALUE;
        public frmUpdaterate()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Shows a progress message in label1 and can be called from any thread.
        /// </summary>
        public void updateStatusDisplay(string strMessage)
        {
            // A call from a thread other than the one that owns label1 is sent back to the UI
            // thread through Invoke, which waits until it runs. A call already on the UI thread
            // sets the text directly.
            if (label1.InvokeRequired)
            {
                label1.Invoke(new MethodInvoker(delegate { updateStatusDisplay(strMessage); }));
            }
            else
            {
                label1.Text = strMessage;
              
            }
        }
        /// <summary>
        /// Does the work behind the Update button, in two stages. First it reads the file for the
        /// selected exchange and writes the prices it finds. Then, if cmbspot is checked, it writes
        /// INVALUE as the spot price for INDX. All six exchange radio buttons sit in groupBox2, so
        /// at most one is checked and at most one file branch runs.
        /// </summary>
        private void updaterate2()
        {
          
                if (rbnseeq.Checked)
                {
                    // An empty path skips file reading, so a spot-only update goes straight to the
                    // spot section further down.
                    if (txtpath.Text != string.Empty && Variables.cNSEEQRateSymbol != null)
                    {

                        // The file is read once, outside the per-row try, before the parallel loop
                        // starts.
                        string[] readText = File.ReadAllLines(txtpath.Text);
                        // CM MTM layout: column 0 is the symbol, column 1 the series and column 3
                        // the price.
                        if (cbcmmtm.Checked)
                        {
                            // Rows are handled concurrently and in no fixed order. If the same
                            // symbol appears on two rows, the row written last decides the final
                            // Ltp.
                            Parallel.ForEach(readText, line =>
                            {
                                var str = line.Split(',');
                                try
                                {
                                    if (str[0] != null && str[0] != string.Empty)
                                    {
                                        // The lookup key is symbol plus series, both trimmed; for
                                        // example "ABC , EQ" gives "ABCEQ". Rows with too few
                                        // columns or a non-numeric price throw and are dropped by
                                        // the empty catch.
                                        if (Variables.cNSEEQRateSymbol.ContainsKey(str[0].Trim() + str[1].Trim()))
                                        {
                                            Variables.cNSEEQRateSymbol[str[0].Trim() + str[1].Trim()].Ltp = Convert.ToDouble(str[3]);



                                            // Every equity net-position key that contains the
                                            // symbol's ISIN code gets the new Ltp. ToList takes
                                            // the matching keys before any value is written.
                                            foreach (var m in Variables.cEQNETPosition.Keys.Where(x => x.Contains(Variables.cNSEEQRateSymbol[str[0].Trim() + str[1].Trim()].ISINCode)).Select(m => m).ToList())
                                            {
                                                Variables.cEQNETPosition[m].Ltp = Convert.ToDouble(str[3]);
                                            }



                                            // Only rows of the "EQ" series also set the underlying
                                            // spot price on F&O positions.
                                            if (str[1].Trim() == "EQ")
                                            {

                                                // The position key is rebuilt from the value's
                                                // fields: client, instrument type, symbol, expiry as
                                                // ddMMyyyy, option type, strike with two decimals,
                                                // and segment. The indexer below depends on the
                                                // dictionary keys having exactly this layout. A
                                                // position whose key differs throws, which ends
                                                // processing of that row.
                                                foreach (var m in Variables.cFONETPosition.Values.Where(x => x.Symbol == str[0].Trim()).Select(m => new { m1 = m.Client + m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType + m.StrikePrice.ToString("0.00")+ m.Segment}).ToList())
                                                {
                                                    Variables.cFONETPosition[m.m1].SpotLtp = Convert.ToDouble(str[3]);
                                                }

                                            }

                                        }

                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            });



                        }
                        else
                        {
                            // Standard equity layout: column 1 is the symbol, column 2 the series
                            // and column 7 the price. The steps are otherwise the same as the CM
                            // MTM branch.
                            Parallel.ForEach(readText, line =>
                            {
                                var str = line.Split(',');
                                try
                                {
                                    if (str[1] != null && str[1] != string.Empty)
                                    {
                                        // For example, ",ABC,EQ,..." gives the key "ABCEQ".
                                        if (Variables.cNSEEQRateSymbol.ContainsKey(str[1].Trim() + str[2].Trim()))
                                        {
                                            Variables.cNSEEQRateSymbol[str[1].Trim() + str[2].Trim()].Ltp = Convert.ToDouble(str[7]);



                                            foreach (var m in Variables.cEQNETPosition.Keys.Where(x => x.Contains(Variables.cNSEEQRateSymbol[str[1].Trim() + str[2].Trim()].ISINCode)).Select(m => m).ToList())
                                            {
                                                Variables.cEQNETPosition[m].Ltp = Convert.ToDouble(str[7]);
                                            }



                                            if (str[2].Trim() == "EQ")
                                            {

                                                foreach (var m in Variables.cFONETPosition.Values.Where(x => x.Symbol == str[1].Trim()).Select(m => new { m1 = m.Client + m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType + m.StrikePrice.ToString("0.00") + m.Segment }).ToList())
                                                {
                                                    Variables.cFONETPosition[m.m1].SpotLtp = Convert.ToDouble(str[7]);
                                                }

                                            }

                                        }

                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }


                    }
                }
                else if (rbnsefo.Checked)
                {
                    if (txtpath.Text != string.Empty && Variables.cNSEFORateSymbol != null)
                    {
                        if (txtpath.Text.Contains("F_"))
                        {
                            string[] readText = File.ReadAllLines(txtpath.Text);
                            // Contract keys of every NSEFO position, without client or segment,
                            // de-duplicated. Only contracts someone holds get a new price. This is
                            // a List, so each Contains call scans it in full.
                            var rates = Variables.cFONETPosition.Values.Where(x => x.Segment == "NSEFO").Select(m => new
                            {
                                ks =
                                m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType +
                                m.StrikePrice.ToString("0.00")
                            }).Distinct().Select(x => x.ks).ToList();
                            Parallel.ForEach(readText, line =>
                            {
                                var str = line.Split(',');
                                try
                                {
                                    // Rows with an empty second column, such as trailing blank
                                    // lines, are ignored.
                                    if (str[1] != null && str[1] != string.Empty)
                                    {
                                        // Futures keep these defaults, so a future's key always
                                        // ends in "FX0.00".
                                        string StrikePrice = "0.00", OptionType = "FX";

                                        // Files with "F_" in their name give the expiry as dd-MMM-yyyy
                                        // and the price in column 18. Other files use "dd MMM yyyy"
                                        // and column 10. A row with a date in any other shape, such as
                                        // the header row, is skipped by the catch below.
                                        DateTime dt = DateTime.ParseExact(str[3], "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                        // The first three letters decide the row type: "FUT…" is a
                                        // future, anything else an option whose strike is in column 4
                                        // and type in column 5. A row whose value is shorter than three
                                        // characters is skipped by the catch below as well.
                                        if (str[1].Trim().Substring(0, 3) != "FUT")
                                        {
                                            // The strike is reformatted to two decimals so it
                                            // matches the position keys; for example "17500"
                                            // becomes "17500.00".
                                            StrikePrice = Convert.ToDouble(str[4]).ToString("0.00");
                                            OptionType = str[5].Trim();
                                        }

                                        // The rate symbol must exist and must also be in the
                                        // held-contracts list. For example, an option row gives
                                        // "OPTIDX" + "NIFTY" + expiry as ddMMyyyy + "CE" +
                                        // "17500.00".
                                        if (Variables.cNSEFORateSymbol.ContainsKey(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                        {
                                            if (rates.Contains(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                            { 
                                                // For "F_" files the price comes from column 18.
                                                Variables.cNSEFORateSymbol[str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice].Ltp = Convert.ToDouble(str[18]);
                                            }
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            });
                        }
                        else
                        {
                            // Files without "F_" in the path use the same steps, but with a
                            // space-separated date and a different price column.
                            string[] readText = File.ReadAllLines(txtpath.Text);
                            var rates = Variables.cFONETPosition.Values.Where(x => x.Segment == "NSEFO").Select(m => new
                            {
                                ks =
                                m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType +
                                m.StrikePrice.ToString("0.00")
                            }).Distinct().Select(x => x.ks).ToList();
                            Parallel.ForEach(readText, line =>
                            {
                                var str = line.Split(',');
                                try
                                {
                                    if (str[1] != null && str[1] != string.Empty)
                                    {
                                        string StrikePrice = "0.00", OptionType = "FX";

                                        // Here the date must look like "dd MMM yyyy". Any other
                                        // shape throws, and the row is skipped.
                                        DateTime dt = DateTime.ParseExact(str[3], "dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                        if (str[1].Trim().Substring(0, 3) != "FUT")
                                        {
                                            StrikePrice = Convert.ToDouble(str[4]).ToString("0.00");
                                            OptionType = str[5].Trim();
                                        }

                                        if (Variables.cNSEFORateSymbol.ContainsKey(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                        {
                                            if (rates.Contains(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                            {
                                                // For these files the price comes from column 10.
                                                Variables.cNSEFORateSymbol[str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice].Ltp = Convert.ToDouble(str[10]);
                                            }
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            });

                        }

                    }
                }

                // The currency segments share one layout: the date in column 3 as "dd MMM yyyy",
                // strike in column 4, option type in column 5 and price in column 10. Each has its
                // own dictionary and segment filter.
                if (rbnsecd.Checked)
                {
                    if (txtpath.Text != string.Empty && Variables.cNSECDRateSymbol != null)
                    {
                        string[] readText = File.ReadAllLines(txtpath.Text);
                        // Currency keys carry the strike with four decimals, unlike the two used
                        // for NSEFO.
                        var rates = Variables.cFONETPosition.Values.Where(x => x.Segment == "NSECD").Select(m => new
                        {
                            ks =
                            m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType +
                            m.StrikePrice.ToString("0.0000")
                        }).Distinct().Select(x => x.ks).ToList();
                        Parallel.ForEach(readText, line =>
                        {
                            var str = line.Split(',');
                            try
                            {
                                if (str[1] != null && str[1] != string.Empty)
                                {
                                    string StrikePrice = "0.0000", OptionType = "FX";

                                    DateTime dt = DateTime.ParseExact(str[3], "dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                    if (str[1].Trim().Substring(0, 3) != "FUT")
                                    {
                                        // For example, a strike of "82.5" becomes "82.5000" so it
                                        // matches the four-decimal position keys.
                                        StrikePrice = Convert.ToDouble(str[4]).ToString("0.0000");
                                        OptionType = str[5].Trim();
                                    }

                                    if (Variables.cNSECDRateSymbol.ContainsKey(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                    {
                                        if (rates.Contains(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                        {
                                            Variables.cNSECDRateSymbol[str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice].Ltp = Convert.ToDouble(str[10]);
                                        }
                                    }

                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        });


                    }
                }
                else if (rbbsecd.Checked)
                {
                    // Same as the NSECD branch, but against cBSECDRateSymbol and positions whose
                    // segment is "BSECD".
                    if (txtpath.Text != string.Empty && Variables.cBSECDRateSymbol != null)
                    {
                        string[] readText = File.ReadAllLines(txtpath.Text);
                        var rates = Variables.cFONETPosition.Values.Where(x => x.Segment == "BSECD").Select(m => new
                        {
                            ks =
                        m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType +
                        m.StrikePrice.ToString("0.0000")
                        }).Distinct().Select(x => x.ks).ToList();
                        Parallel.ForEach(readText, line =>
                        {
                            var str = line.Split(',');
                            try
                            {
                                if (str[1] != null && str[1] != string.Empty)
                                {
                                    string StrikePrice = "0.0000", OptionType = "FX";

                                    DateTime dt = DateTime.ParseExact(str[3], "dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                    if (str[1].Trim().Substring(0, 3) != "FUT")
                                    {
                                        StrikePrice = Convert.ToDouble(str[4]).ToString("0.0000");
                                        OptionType = str[5].Trim();
                                    }

                                    if (Variables.cBSECDRateSymbol.ContainsKey(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                    {
                                        if (rates.Contains(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                        {
                                            Variables.cBSECDRateSymbol[str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice].Ltp = Convert.ToDouble(str[10]);
                                        }
                                    }

                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        });




                    }
                }
                else if (rbmcxcd.Checked)
                {
                    // Same as the NSECD branch, but against cMCXCDRateSymbol and positions whose
                    // segment is "MCXCD". The MCX radio button has no file branch, so for MCX only
                    // the spot section below does anything.
                    if (txtpath.Text != string.Empty && Variables.cMCXCDRateSymbol != null)
                    {
                        string[] readText = File.ReadAllLines(txtpath.Text);
                        var rates = Variables.cFONETPosition.Values.Where(x => x.Segment == "MCXCD").Select(m => new
                        {
                            ks =
                        m.InstrumentType + m.Symbol + m.ExpiryDate.ToString("ddMMyyyy") + m.OptionType +
                        m.StrikePrice.ToString("0.0000")
                        }).Distinct().Select(x => x.ks).ToList();
                        Parallel.ForEach(readText, line =>
                        {
                            var str = line.Split(',');
                            try
                            {
                                if (str[1] != null && str[1] != string.Empty)
                                {
                                    string StrikePrice = "0.0000", OptionType = "FX";

                                    DateTime dt = DateTime.ParseExact(str[3], "dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                    if (str[1].Trim().Substring(0, 3) != "FUT")
                                    {
                                        StrikePrice = Convert.ToDouble(str[4]).ToString("0.0000");
                                        OptionType = str[5].Trim();
                                    }

                                    if (Variables.cMCXCDRateSymbol.ContainsKey(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                    {
                                        if (rates.Contains(str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice))
                                        {
                                            Variables.cMCXCDRateSymbol[str[1].Trim() + str[2].Trim() + dt.Date.ToString("ddMMyyyy") + OptionType + StrikePrice].Ltp = Convert.ToDouble(str[10]);
                                        }
                                    }

                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        });




                    }
                }
                // The spot section runs after any file update in the same click. It writes SpotLtp
                // only on positions whose symbol equals INDX in the selected segment.
                if (rbnsefo.Checked && cmbspot.Checked)
                {
                    // Only NSEFO also stores the value as the index value in csymbolIndexData. If
                    // INDX is not a key there, no NSEFO position is updated either.
                    if (Variables.csymbolIndexData != null && Variables.csymbolIndexData.ContainsKey(INDX))
                    {
                        // Only positions of the chosen symbol in this segment are selected, so "NIFTY"
                        // does not take in "BANKNIFTY". The key list is collected before any value
                        // changes.
                        List<string> values = Variables.cFONETPosition.Where(x => x.Value.Symbol == INDX && x.Value.Segment == "NSEFO").Select(x => x.Key).ToList();
                        // The index value is stored as decimal, and the position spot prices as
                        // double, from the same INVALUE text. Text that Convert cannot parse
                        // throws here, outside any try, out to button1_Click.
                        Variables.csymbolIndexData[INDX].IndexValue = Convert.ToDecimal(INVALUE);
                        // The label shows the index symbol first and then each position key as it
                        // is updated.
                        updateStatusDisplay(INDX);
                        foreach (var str in values)
                        {

                            Variables.cFONETPosition[str].SpotLtp = Convert.ToDouble(INVALUE);
                            updateStatusDisplay(str);
                        }
                    }
                }
                else if (rbnsecd.Checked && cmbspot.Checked)
                {
                    // For the other segments the positions are updated in parallel, and
                    // csymbolIndexData and the status label are left untouched.
                    Parallel.ForEach(Variables.cFONETPosition.Where(x => x.Value.Symbol == INDX && x.Value.Segment == "NSECD").Select(x => x.Key).ToList(), str =>
                    {
                        Variables.cFONETPosition[str].SpotLtp = Convert.ToDouble(INVALUE);
                    });
                }
                else if (rbbsecd.Checked && cmbspot.Checked)
                {
                    Parallel.ForEach(Variables.cFONETPosition.Where(x => x.Value.Symbol == INDX && x.Value.Segment == "BSECD").Select(x => x.Key).ToList(), str =>
                    {
                        Variables.cFONETPosition[str].SpotLtp = Convert.ToDouble(INVALUE);
                    });
                }
                else if (rbmcxcd.Checked && cmbspot.Checked)
                {
                    Parallel.ForEach(Variables.cFONETPosition.Where(x => x.Value.Symbol == INDX && x.Value.Segment == "MCXCD").Select(x => x.Key).ToList(), str =>
                    {
                        Variables.cFONETPosition[str].SpotLtp = Convert.ToDouble(INVALUE);
                    });
                }
                else if (rbmcx.Checked && cmbspot.Checked)
                {
                    // MCX has no file branch above, so this spot write is all the MCX button does.
                    Parallel.ForEach(Variables.cFONETPosition.Where(x => x.Value.Symbol == INDX && x.Value.Segment == "MCX").Select(x => x.Key).ToList(), str =>
                    {
                        Variables.cFONETPosition[str].SpotLtp = Convert.ToDouble(INVALUE);
                    });
                }



        }

        /// <summary>
        /// Rebuilds the symbol list that the spot update matches against. It is called on load and
        /// whenever an exchange or the cmbspot box changes.
        /// </summary>
        private void updatecombo()
        {
            // The list is always cleared first. The designer's preset index names are therefore
            // removed on load, because cmbspot starts unchecked. With spot unchecked, or with
            // NSEEQ selected, the list stays empty.
            comboBox1.Items.Clear();
            if (cmbspot.Checked && rbnsefo.Checked && Variables.cFONETPosition != null)
            {
                // Only index contracts are listed for NSEFO: characters 4 to 6 of the instrument
                // type must read "IDX", as in "FUTIDX" or "OPTIDX".
                comboBox1.Items.AddRange(Variables.cFONETPosition.Values.Where(x => x.Segment == "NSEFO" && x.InstrumentType.Substring(3, 3) == "IDX").Select(x => x.Symbol).Distinct().ToArray());
            }
            else if (cmbspot.Checked && rbbsecd.Checked && Variables.cFONETPosition != null)
            {
                // For the currency and MCX segments every distinct symbol held in that segment is
                // listed, with no instrument-type filter.
                comboBox1.Items.AddRange(Variables.cFONETPosition.Values.Where(x => x.Segment == "BSECD").Select(x => x.Symbol).Distinct().ToArray());
            }
            else if (cmbspot.Checked && rbnsecd.Checked && Variables.cFONETPosition != null)
            {
                comboBox1.Items.AddRange(Variables.cFONETPosition.Values.Where(x => x.Segment == "NSECD").Select(x => x.Symbol).Distinct().ToArray());
            }
            else if (cmbspot.Checked && rbmcxcd.Checked && Variables.cFONETPosition != null)
            {
                comboBox1.Items.AddRange(Variables.cFONETPosition.Values.Where(x => x.Segment == "MCXCD").Select(x => x.Symbol).Distinct().ToArray());
            }
            else if (cmbspot.Checked && rbmcx.Checked && Variables.cFONETPosition != null)
            {
                comboBox1.Items.AddRange(Variables.cFONETPosition.Values.Where(x => x.Segment == "MCX").Select(x => x.Symbol).Distinct().ToArray());
            }
        }
        /// <summary>
        /// Runs the update on the UI thread. Parallel.ForEach inside updaterate2 blocks until every
        /// row is done, so the form does not respond until the update ends.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {

            
            if (cmbspot.Checked)
            {
                // In spot mode both a symbol and a value are required. If either is empty the
                // click does nothing and shows no message.
                if (comboBox1.Text != null && comboBox1.Text != string.Empty && textBox1.Text != null && textBox1.Text != string.Empty)
                {
                    // INDX and INVALUE must be set before updaterate2, because its spot section
                    // reads only these fields and not the controls.
                    INDX = comboBox1.Text;
                    INVALUE = textBox1.Text;
                    // The button is disabled for the duration of the call, so a second click
                    // cannot start a second run.
                    button1.Enabled = false;

                    updaterate2();

                    button1.Enabled = true;
                    // The path is cleared so that a later click does not read the same file again
                    // unless one is picked anew.
                    txtpath.Text = string.Empty;
                    MessageBox.Show("Updated");
                }

            }
            else
            {
                // Without spot mode the update always runs. With an empty path nothing is changed,
                // yet "Updated" is still shown.
                button1.Enabled = false;

                updaterate2();

                button1.Enabled = true;
                txtpath.Text = string.Empty;
                MessageBox.Show("Updated");
            }


            


        }

        /// <summary>
        /// Lets the user pick the rate file; updaterate2 later reads this path.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // Starts the dialog in the folder of the running assembly. CodeBase is a file URI, so
            // the directory comes back prefixed with "file:\", and that prefix is stripped.
            openFileDialog1.InitialDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", "");
           
            openFileDialog1.ShowDialog();
            // If the dialog is cancelled, FileName is empty and the path box is cleared.
            txtpath.Text = openFileDialog1.FileName;
        }



        /// <summary>
        /// No exchange and no spot box is checked at load, so this call only empties the preset
        /// items.
        /// </summary>
        private void frmUpdaterate_Load(object sender, EventArgs e)
        {
            updatecombo();
        }

        /// <summary>
        /// updatecombo has no NSEEQ case, so choosing NSEEQ leaves the symbol list empty.
        /// </summary>
        private void rbnseeq_CheckedChanged(object sender, EventArgs e)
        {
            updatecombo();
        }
        private void rbnsefo_CheckedChanged(object sender, EventArgs e)
        {

            updatecombo();
        }

        private void rbbsecd_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// CheckedChanged fires both for the radio button being cleared and for the one being
        /// checked, so a switch calls updatecombo twice. The second call sees the final state.
        /// </summary>
        private void rbbsecd_CheckedChanged(object sender, EventArgs e)
        {
            updatecombo();
        }

        private void rbnsecd_CheckedChanged(object sender, EventArgs e)
        {
            updatecombo();
        }

        private void rbmcx_CheckedChanged(object sender, EventArgs e)
        {
            updatecombo();
        }

        private void rbmcxcd_CheckedChanged(object sender, EventArgs e)
        {
            updatecombo();
        }

        /// <summary>
        /// Turning spot mode on fills the list for the selected exchange, and turning it off
        /// empties it.
        /// </summary>
        private void cmbspot_CheckedChanged(object sender, EventArgs e)
        {
            updatecombo();
        }
    }
}
