/*
 * Starts the app by setting the power policy and loading options and images, then runs the
 * stopwatch form until it closes.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using GWatch;

namespace GWatch
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {            
            Functions.PowerPolicyNotify(Functions.PPN_UNATTENDEDMODE, true);
            Functions.LoadOptions();
            Functions.LoadImages();

            Application.Run(new frmStopWatch());
        }

    }
}
