/*
 * Groups the bends of one swept tube with its sweep feature, that sweep's profile and the owning
 * document. The constructor stores these and then totals the CutLength of every bend into
 * CutLength once. Later changes to Bends leave that total as it is unless CutLength is set again.
 * Id, Name and TruePath are plain values that callers set.
 */
using System;
using System.Collections.Generic;
using Inventor;

namespace MELDERIA.TubePipe.Models
{
    public class Pipe
    {
        private Profile _profile;
        private SweepFeature _sweep;
        private Document _document;
        private int _id;
        private string _name;
        private List< Point> _truePath;
        private List< Bend> _bends;
        /// <summary>
        /// Cached total filled by doProcess in the constructor.
        /// </summary>
        private double _cutLength;

        public Pipe(List<Bend> bends,
                    SweepFeature sweep,
                    Document document)
        {
            // bends must not be null, since doProcess enumerates it right away.
            Bends = bends;
            _sweep = sweep;
            Document = document;

            // Without a sweep, Profile stays null.
            if (_sweep != null)
                _profile = _sweep.Profile;

            doProcess();
        }

        public Document Document
        {
            get
            {
                return _document;
            }
            set
            {
                _document = value;
            }
        }
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public List< Point> TruePath
        {
            get
            {
                return _truePath;
            }
            set
            {
                _truePath = value;
            }
        }
        public List< Bend> Bends
        {
            get
            {
                return _bends;
            }
            set
            {
                _bends = value;
            }
        }

        public double CutLength
        {
            get
            {
                return _cutLength;
            }
            set
            {
                _cutLength = value;
            }
        }

        /// <summary>
        ///     Profile of Swept Feature
        /// </summary>
        public Profile Profile
        {
            get
            {
                return _profile;
            }
        }
        /// <summary>
        ///     Swept Feature
        /// </summary>
        public SweepFeature Sweep
        {
            get
            {
                return _sweep;
            }
            set
            {
                _sweep = value;

                // Keeps Profile matched to the new sweep; assigning null leaves the old profile.
                if (_sweep != null)
                    _profile = _sweep.Profile;
            }
        }

        private void doProcess()
        {
            // Reset before summing: bends with cut lengths 6.57 and 4.2 give 10.77.
            CutLength = 0.0;

            foreach (Bend bend in Bends)
            {
                CutLength += bend.CutLength;
            }
        }

        public override string ToString()
        {
            try
            {
                // Produces text such as "3: Elbow"; the catch falls back to the bare name.
                return string.Format("{0}: {1}", this.Id, this.Name);
            }
            catch (Exception)
            {
                return this.Name;
            }
        }
    }
}
