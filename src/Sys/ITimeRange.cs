        /*
         * Contract for a range between tmFrom and tmTo, with a read-only duration tmDur and a test
         * of whether a time is in range; gU.SetTimeInRange clamps times using only tmFrom and
         * tmTo.
         */
        using System;
        using Sys.Base;

        namespace Sys
        {

        //////////////////////////////////////////////////
        //
    	//
            public
            interface ITimeRange
            {
                DateTime tmTo   {     get; set;    }
                DateTime tmFrom {     get; set;    }
                TimeSpan tmDur  {     get;         }
                bool     bIsTimeInRange(DateTime ztmValue);
            }
        }
