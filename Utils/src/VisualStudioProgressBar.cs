/*
 * Drives one Visual Studio status-bar progress indicator through IVsStatusbar. ProgressBarInit
 * opens it, the increase and decrease methods move its step, and ProgressBarFinish,
 * ProgressBarAbort or ProgressBarClear close it and show a closing text. The cookie, label, step
 * and maximum fields are the shared state. A nonzero cookie or maximum, or a nonempty label, means
 * a run is open, and ProgressBarClear resets all four so Init can be called again. Update calls
 * made before Init, or after Init with zero steps, do nothing.
 */
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Threading;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    public class VisualStudioProgressBar
    {
        #region Fields
        private IVsStatusbar mStatusBar;

        private string mStatusBarProgressBarLabel = string.Empty;
        /// <summary>
        /// Passed to IVsStatusbar.Progress by reference in ProgressBarInit so the status bar can
        /// fill it in. Later calls pass a local copy, so only ProgressBarInit and ProgressBarClear
        /// change this field.
        /// </summary>
        private uint mStatusBarProgressBarCookie = 0;
        private uint mStatusBarProgressBarStep = 0;
        private uint mStatusBarProgressBarMaxSteps = 0;
        #endregion Fields

        #region Properties
        public uint MaxSteps { get { return this.mStatusBarProgressBarMaxSteps; } }

        public uint CurrentStep { get { return this.mStatusBarProgressBarStep; } }
        #endregion Properties

        #region Constructors
        public VisualStudioProgressBar(IVsStatusbar statusBar)
        {
            this.mStatusBar = statusBar;
        }
        #endregion Constructors

        #region Methods
        public void ProgressBarInit(string label, uint maxSteps)
        {
            // Throws while a previous run is still open, so each Init must be paired with Finish,
            // Abort or Clear before the next one.
            if (this.mStatusBarProgressBarCookie != 0 || this.mStatusBarProgressBarMaxSteps != 0 || !String.IsNullOrEmpty(this.mStatusBarProgressBarLabel))
                throw new Exception("Could not initialize progress bar because it is already in use.");
            // With zero steps nothing is stored, so the state stays idle and every later update
            // call returns at once.
            if (maxSteps == 0)
                return;

            if (label == null)
                label = String.Empty;

            this.mStatusBarProgressBarLabel = label.Trim();
            this.mStatusBarProgressBarMaxSteps = maxSteps;
            this.mStatusBarProgressBarStep = 0;

            // The second argument 1 marks the indicator as in progress; it starts at step 0 of
            // maxSteps.
            this.mStatusBar.Progress(ref this.mStatusBarProgressBarCookie, 1, this.mStatusBarProgressBarLabel, this.mStatusBarProgressBarStep, this.mStatusBarProgressBarMaxSteps);
        }

        public void ProgressBarIncreaseValue(string labelAddition)
        {
            if (this.mStatusBarProgressBarCookie == 0 || this.mStatusBarProgressBarMaxSteps == 0)
                return;

            // The step is capped at the maximum, so extra calls redraw a full bar rather than go
            // past it.
            if (this.mStatusBarProgressBarStep < this.mStatusBarProgressBarMaxSteps)
                this.mStatusBarProgressBarStep++;

            String label = this.mStatusBarProgressBarLabel;
            // The addition appears only in this update and is never stored. With label "Build" and
            // addition " x " the text is "Build (x)"; with an empty label it is just "x".
            if (!String.IsNullOrWhiteSpace(labelAddition))
            {
                labelAddition = labelAddition.Trim();
                if (!String.IsNullOrWhiteSpace(this.mStatusBarProgressBarLabel))
                {
                    label = $"{this.mStatusBarProgressBarLabel} ({labelAddition})";
                }
                else
                {
                    label = labelAddition;
                }
            }
            uint cookie = this.mStatusBarProgressBarCookie;
            this.mStatusBar.Progress(ref cookie, 1, label, this.mStatusBarProgressBarStep, this.mStatusBarProgressBarMaxSteps);
            // Each update blocks the calling thread for 10 ms.
            Thread.Sleep(10);
        }

        public void ProgressBarIncreaseValue()
        {
            this.ProgressBarIncreaseValue(string.Empty);
        }

        public void ProgressBarIncreaseValueNextToLast()
        {
            // Steps forward one at a time until CurrentStep + 2 is no longer below MaxSteps. With
            // MaxSteps 10 and step 3 it makes five calls and stops at step 8. Before Init,
            // MaxSteps is 0 and nothing happens.
            if (this.MaxSteps > (this.CurrentStep + 2))
            {
                this.ProgressBarIncreaseValue();
                // Increase progess bar if current step is not last step
                this.ProgressBarIncreaseValueNextToLast();
            }
        }

        public void ProgressBarDecreaseValue()
        {
            if (this.mStatusBarProgressBarCookie == 0 || this.mStatusBarProgressBarMaxSteps == 0)
                return;

            // The step is unsigned, so it stops at 0 instead of going negative.
            if (this.mStatusBarProgressBarStep > 0)
                this.mStatusBarProgressBarStep--;

            uint cookie = this.mStatusBarProgressBarCookie;
            this.mStatusBar.Progress(ref cookie, 1, this.mStatusBarProgressBarLabel, this.mStatusBarProgressBarStep, this.mStatusBarProgressBarMaxSteps);
            Thread.Sleep(10);
        }

        public void ProgressBarClear(string finishText)
        {
            if (this.mStatusBarProgressBarCookie == 0 || this.mStatusBarProgressBarMaxSteps == 0)
                return;

            uint cookie = this.mStatusBarProgressBarCookie;
            // Passing 0 as the in-progress flag removes the indicator from the status bar.
            this.mStatusBar.Progress(ref cookie, 0, string.Empty, 0, 0);
            this.mStatusBarProgressBarCookie = 0;
            this.mStatusBarProgressBarLabel = string.Empty;
            this.mStatusBarProgressBarStep = 0;
            this.mStatusBarProgressBarMaxSteps = 0;

            int isFrozen = 0;
            this.mStatusBar.IsFrozen(out isFrozen);
            // The closing text is written only when the status bar is not frozen; the fields above
            // are reset either way.
            if (isFrozen == 0)
            {
                this.mStatusBar.SetText(finishText);
            }
        }

        public void ProgressBarFinish()
        {
            String finishText = string.Empty;
            // With an empty or blank label the closing text is empty, and that empty text is what
            // reaches the status bar.
            if (!String.IsNullOrWhiteSpace(this.mStatusBarProgressBarLabel))
            {
                finishText = string.Format("{0} {1}", this.mStatusBarProgressBarLabel, "succeeded");
            }
            this.ProgressBarClear(finishText);
        }

        public void ProgressBarAbort()
        {
            String finishText = string.Empty;
            // Same rule as ProgressBarFinish, with "failed" appended instead of "succeeded".
            if (!String.IsNullOrWhiteSpace(this.mStatusBarProgressBarLabel))
            {
                finishText = string.Format("{0} {1}", this.mStatusBarProgressBarLabel, "failed");
            }
            this.ProgressBarClear(finishText);
        }
        #endregion Methods
    }
}
