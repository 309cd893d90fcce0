/*
 * Tracks the instruments a named profile watches, each as a MarketPicture holding a reference to
 * one rate object, through which it reads last traded price and change direction. Init resolves a
 * segment and token against the shared per-segment rate tables, copies descriptive fields such as
 * symbol, expiry and strike from the rate, and then hands the instance to AddToProfile.
 * AddToProfile maintains Variables.cMarketPicture, keyed by profile name, with an inner dictionary
 * keyed by segment plus token. Operation "A" adds an entry, "D" removes one, and "PROF" drops the
 * whole profile through RemoveProfile. Init, AddToProfile and RemoveProfile log exceptions instead
 * of rethrowing them.
 */
using RMS.Global;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RMS.Reports
{
    public class MarketPicture
    {
        string _ProfileName;
        string _Segment;
        int _Token = 0;
        string _Symbol;
        string _Series;
        string _InstrumentType;
        DateTime _ExpiryDate;
        string _OptionType;
        double _StrikePrice = 0;

        /// <summary>
        /// One rate reference per segment. Init fills only the one matching its segment argument,
        /// and Change and Ltp read only the one matching Segment.
        /// </summary>
        Rate.NSEEQRate ratenseeq;
        Rate.NSEFORate ratensefo;
        Rate.BSEEQRate ratebseeq;
        Rate.BSEFORate ratebsefo;
        Rate.MCXEQRate ratemcxeq;
        Rate.MCXFORate ratemcxfo;
        Rate.MCXRate ratemcx;
        Rate.NCDEXRate ratencdex;
        Rate.MCXCDRate ratemcxcd;
        Rate.NSECDRate ratensecd;

        #region GetSet

        public string ProfileName { get => _ProfileName; set => _ProfileName = value; }
        public string Segment { get => _Segment; set => _Segment = value; }
        public int Token { get => _Token; set => _Token = value; }
        public string Symbol { get => _Symbol; set => _Symbol = value; }
        public string Series { get => _Series; set => _Series = value; }
        public string InstrumentType { get => _InstrumentType; set => _InstrumentType = value; }
        public DateTime ExpiryDate { get => _ExpiryDate; set => _ExpiryDate = value; }
        public string OptionType { get => _OptionType; set => _OptionType = value; }
        public double StrikePrice { get => _StrikePrice; set => _StrikePrice = value; }
        /// <summary>
        /// Chooses the rate by Segment and returns its ChangeDirection, or "N" for an unrecognised
        /// segment. Init must have stored that segment's rate first, since setting Segment alone
        /// leaves the matching field null.
        /// </summary>
        public string Change
        {
            get
            {
                if (Segment == "NSEEQ")
                {
                    return ratenseeq.ChangeDirection;
                }
                else if (Segment == "NSEFO")
                {
                    return ratensefo.ChangeDirection;
                }
                else if (Segment == "BSEEQ")
                {
                    return ratebseeq.ChangeDirection;
                }
                else if (Segment == "BSEFO")
                {
                    return ratebsefo.ChangeDirection;
                }
                else if (Segment == "MCXEQ")
                {
                    return ratemcxeq.ChangeDirection;
                }
                else if (Segment == "MCXFO")
                {
                    return ratemcxfo.ChangeDirection;
                }
                else if (Segment == "MCX")
                {
                    return ratemcx.ChangeDirection;
                }
                else if (Segment == "NCDEX")
                {
                    return ratencdex.ChangeDirection;
                }
                else if (Segment == "MCXCD")
                {
                    return ratemcxcd.ChangeDirection;
                }
                else if (Segment == "NSECD")
                {
                    return ratensecd.ChangeDirection;
                }
                else
                {
                    return "N";
                }
            }
        }

        /// <summary>
        /// Uses the same dispatch as Change and reads Ltp from the stored rate on each call, so no
        /// price is held here. Unknown segments give 0.
        /// </summary>
        public double Ltp
        {
            get
            {
                if (Segment == "NSEEQ")
                {
                    return ratenseeq.Ltp;
                }
                else if (Segment == "NSEFO")
                {
                    return ratensefo.Ltp;
                }
                else if (Segment == "BSEEQ")
                {
                    return ratebseeq.Ltp;
                }
                else if (Segment == "BSEFO")
                {
                    return ratebsefo.Ltp;
                }
                else if (Segment == "MCXEQ")
                {
                    return ratemcxeq.Ltp;
                }
                else if (Segment == "MCXFO")
                {
                    return ratemcxfo.Ltp;
                }
                else if (Segment == "MCX")
                {
                    return ratemcx.Ltp;
                }
                else if (Segment == "NCDEX")
                {
                    return ratencdex.Ltp;
                }
                else if (Segment == "MCXCD")
                {
                    return ratemcxcd.Ltp;
                }
                else if (Segment == "NSECD")
                {
                    return ratensecd.Ltp;
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion

        #region  Market Picture

        /// <summary>
        /// "A" adds the instrument to the profile, "D" removes it, and "PROF" removes the whole
        /// profile. Any other value still loads the fields but changes no profile, because
        /// AddToProfile acts only on "A" and "D".
        /// </summary>
        public void Init(string sProfileName, string sSegment, int nToken, string sOperationType)
        {
            try
            {
                // PROF is handled before the empty-argument check, so it needs only the profile
                // name; segment and token are ignored.
                if (sOperationType == "PROF")
                {
                    this.RemoveProfile(sProfileName);
                    return;
                }

                // Only empty strings are rejected here. A null segment gets past this check but
                // matches no case in the switch, so nothing is loaded.
                if (sProfileName == string.Empty || sSegment == string.Empty || sOperationType == string.Empty)
                {
                    return;
                }

                // Set only when the token is found. A token missing from its segment's table, or
                // an unknown segment, never reaches AddToProfile.
                bool isloaded = false;

                try
                {
                    switch (sSegment)
                    {
                        case "NSEEQ":
                            // The lookup writes straight into the field, replacing any rate from
                            // an earlier Init on this instance. Every case below does the same for
                            // its own field.
                            Variables.cNSEEQRateToken.TryGetValue(nToken, out ratenseeq);
                            if (ratenseeq != null)
                            {
                                // NSEEQ and MCXEQ copy symbol and series. The derivative segments
                                // also copy instrument type, strike, option type and expiry.
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratenseeq.Symbol;
                                Series = ratenseeq.Series;
                                isloaded = true;
                            }
                            break;
                        case "NSEFO":
                            Variables.cNSEFORateToken.TryGetValue(nToken, out ratensefo);
                            if (ratensefo != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratensefo.Symbol;
                                InstrumentType = ratensefo.InstrumentType;
                                StrikePrice = ratensefo.StrikePrice;
                                OptionType = ratensefo.OptionType;
                                ExpiryDate = ratensefo.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                        case "BSEEQ":
                            Variables.cBSEEQRateToken.TryGetValue(nToken, out ratebseeq);
                            if (ratebseeq != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                // BSEEQ fills Symbol from the rate's ISINName and sets no Series.
                                Symbol = ratebseeq.ISINName;
                                isloaded = true;
                            }
                            break;
                        case "BSEFO":
                            Variables.cBSEFORateToken.TryGetValue(nToken, out ratebsefo);
                            if (ratebsefo != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratebsefo.Symbol;
                                InstrumentType = ratebsefo.InstrumentType;
                                StrikePrice = ratebsefo.StrikePrice;
                                OptionType = ratebsefo.OptionType;
                                ExpiryDate = ratebsefo.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                        case "MCXEQ":
                            Variables.cMCXEQRateToken.TryGetValue(nToken, out ratemcxeq);
                            if (ratemcxeq != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratemcxeq.Symbol;
                                Series = ratemcxeq.Series;
                                isloaded = true;
                            }
                            break;
                        case "MCXFO":
                            Variables.cMCXFORateToken.TryGetValue(nToken, out ratemcxfo);
                            if (ratemcxfo != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratemcxfo.Symbol;
                                InstrumentType = ratemcxfo.InstrumentType;
                                StrikePrice = ratemcxfo.StrikePrice;
                                OptionType = ratemcxfo.OptionType;
                                ExpiryDate = ratemcxfo.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                        case "MCX":
                            Variables.cMCXRate.TryGetValue(nToken, out ratemcx);
                            if (ratemcx != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratemcx.Symbol;
                                InstrumentType = ratemcx.InstrumentType;
                                StrikePrice = ratemcx.StrikePrice;
                                OptionType = ratemcx.OptionType;
                                ExpiryDate = ratemcx.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                        case "NCDEX":
                            Variables.cNCDEXRate.TryGetValue(nToken, out ratencdex);
                            if (ratencdex != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratencdex.Symbol;
                                InstrumentType = ratencdex.InstrumentType;
                                StrikePrice = ratencdex.StrikePrice;
                                OptionType = ratencdex.OptionType;
                                ExpiryDate = ratencdex.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                        case "MCXCD":
                            Variables.cMCXCDRate.TryGetValue(nToken, out ratemcxcd);
                            if (ratemcxcd != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratemcxcd.Symbol;
                                InstrumentType = ratemcxcd.InstrumentType;
                                StrikePrice = ratemcxcd.StrikePrice;
                                OptionType = ratemcxcd.OptionType;
                                ExpiryDate = ratemcxcd.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                        case "NSECD":
                            Variables.cNSECDRate.TryGetValue(nToken, out ratensecd);
                            if (ratensecd != null)
                            {
                                ProfileName = sProfileName;
                                Segment = sSegment;
                                Token = nToken;
                                Symbol = ratensecd.Symbol;
                                InstrumentType = ratensecd.InstrumentType;
                                StrikePrice = ratensecd.StrikePrice;
                                OptionType = ratensecd.OptionType;
                                ExpiryDate = ratensecd.ExpiryDate;
                                isloaded = true;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A lookup exception is logged and does not stop the method. isloaded keeps
                    // whatever value it had reached, so a failure before it is set skips
                    // AddToProfile.
                    Logs.LogWriter.WriteLog(this, ex);
                }

                if (isloaded)
                {
                    // The instance itself is stored in the profile map. A later Init on it
                    // therefore changes the stored object, while its old key stays in place.
                    this.AddToProfile(sOperationType);
                }
            }
            catch (Exception ex)
            {
                Logs.LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Relies on Init having set ProfileName, Segment and Token, because they form both keys.
        /// </summary>
        void AddToProfile(string sOperationType)
        {
            try
            {
                Dictionary<string, MarketPicture> dicMP = null;
                MarketPicture mp = null;

                // Creates the shared map on first use.
                if (Variables.cMarketPicture == null)
                {
                    Variables.cMarketPicture = new ConcurrentDictionary<string, Dictionary<string, MarketPicture>>();
                }

                if (Variables.cMarketPicture.TryGetValue(ProfileName, out dicMP))
                {
                    // The inner map is a plain Dictionary shared by every caller for this profile,
                    // so all reads and writes on it happen under a lock on that dictionary.
                    lock (dicMP)
                    {
                        // The key is the segment text followed by the token, e.g. NSEFO with token
                        // 35001 gives "NSEFO35001". For "A", an existing key is left alone and
                        // keeps the first instance added; "D" removes by key, whichever instance
                        // is stored.
                        if (!dicMP.TryGetValue(Segment + Token.ToString(), out mp) && sOperationType == "A")
                        {
                            dicMP.Add(Segment + Token.ToString(), this);
                        }
                        else if (sOperationType == "D")
                        {
                            dicMP.Remove(Segment + Token.ToString());
                        }
                    }
                }
                else if (sOperationType == "A")
                {
                    dicMP = new Dictionary<string, MarketPicture>();
                    dicMP.Add(Segment + Token.ToString(), this);
                    // If another caller stored this profile between the lookup above and here,
                    // TryAdd returns false and this new dictionary, with its entry, is not kept.
                    Variables.cMarketPicture.TryAdd(ProfileName, dicMP);
                }
            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Drops a profile and every instrument under it in one step, and the removed dictionary is
        /// not used further. An unknown profile name changes nothing.
        /// </summary>
        public void RemoveProfile(string sProfileName)
        {
            try
            {
                Dictionary<string, MarketPicture> dicMP = null;

                if (Variables.cMarketPicture == null)
                {
                    Variables.cMarketPicture = new ConcurrentDictionary<string, Dictionary<string, MarketPicture>>();
                }

                if (Variables.cMarketPicture.TryGetValue(sProfileName, out dicMP))
                {
                    Variables.cMarketPicture.TryRemove(sProfileName, out dicMP);
                }
            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }
        #endregion
    }
}
