/*
 * A lazily created singleton that supplies fixed iOS layout measures through PPMProvider: 3 DP and
 * 4 pixels per minute of time, and a header height of 8.
 */
using System;

namespace Events.Services.iOS
{
    public class DimensionCalculator : PPMProvider
    {
        public DimensionCalculator ()
        {
        }

        /// <summary>
        /// Lazy gives one shared instance even when first accessed concurrently, though the public
        /// constructor still allows separate instances.
        /// </summary>
        private static readonly System.Lazy<DimensionCalculator> instanceHolder = 
            new System.Lazy<DimensionCalculator>(() =>
                new DimensionCalculator());

        public static DimensionCalculator Instance {
            get {
                return instanceHolder.Value;
            }
        }

        public float DPInMinute {
            get {
                return 3.0f;
            }
        }

        public int HeaderHeight {
            get {
                return 8;
            }
        } 

        public float PixelsInMinute {
            get {
                return 4.0f;
            }
        }
    }
}
