/*
 * Turns published test-point results into condition status updates for the module. ResultsStarted
 * clears the collected datum, limits, units and condition text when a TestPoint field begins.
 * Limit fields published while a test point is open set the upper and lower limits. When the test
 * point itself is published, its child fields become the condition string and the measured value,
 * which is checked against the limits and reported as PASS or FAIL. State is kept between calls,
 * so the events for one test point must arrive in that order.
 */
using System;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.CalTest.Common.BaseTypes;
using Agilent.CalTest.Common.Services;
using Agilent.TMDeveloper.ComponentModel;
using Agilent.TMDeveloper.ComponentModel.Services.Runtime;
using Agilent.CalTest.ModuleCommon;

namespace Agilent.CalTest.Modules.M9430xCalibration.WrapperServices
{
    public class M9430xCalRecordResultsAdapter : TmrResultsAdapter
    {
        private bool mTestPointStarted = false;
        private double mDatum = 0;
        private double mUpperLimit = Double.PositiveInfinity;
        private double mLowerLimit = Double.NegativeInfinity;
        private string mDatumUnits = "";
        private string mConditionString = "";

        public M9430xCalRecordResultsAdapter(IStatusService status) : base(status) { }

        public override void ResultsStarted(ResultsManager resultsManager, string resultsFieldPath)
        {
            base.ResultsStarted(resultsManager, resultsFieldPath);

            if (resultsManager.CurrentField.IsKind("TestPoint"))
            {
                mTestPointStarted = true;
                mDatum = 0;
                mUpperLimit = Double.PositiveInfinity;
                mLowerLimit = Double.NegativeInfinity;
                mDatumUnits = "";
                mConditionString = "";
            }
        }

        public override void ResultsPublished(ResultsManager resultsManager, string resultsFieldPath, ResultField resultsField)
        {
            resultsField.ChildFields.Reset();

            if (resultsField.IsTestPoint)
            {
                foreach (ResultField childField in resultsField.ChildFields)
                {
                    // Non-parametric children are joined into the condition text, each followed by
                    // a semicolon; a parametric child gives the datum and its units, and if there
                    // are several the last one wins. E.g. children "A", "Yes" and 1.5 give "A;Yes"
                    // once the trailing semicolon is trimmed, with a datum of 1.5.
                    if (childField.Parametric == Parametric.No)
                        mConditionString += string.Format("{0};", childField.Value);
                    else
                    {
                        mDatum = Convert.ToDouble(childField.Value);
                        mDatumUnits = childField.Units;
                    }
                }

                mConditionString = mConditionString.TrimEnd(';');

                // If no limit field was published, the limits are still negative and positive
                // infinity from the reset in ResultsStarted.
                mStatus.UpdateConditionStatus(base.Module,
                                              mConditionString,
                                              mDatum,
                                              mUpperLimit,
                                              mLowerLimit,
                                              MiscUtils.CheckLimits(mDatum, mLowerLimit, mUpperLimit) ? CalTestStatusEnum.PASS : CalTestStatusEnum.FAIL);

                mTestPointStarted = false;
            }
            else if (resultsField.IsKind("Limit"))
            {
                if (mTestPointStarted)
                {
                    foreach (ResultField limitField in resultsField.ChildFields)
                    {
                        // A limit child whose name contains an upper-case U sets the upper limit,
                        // and every other child sets the lower limit.
                        if (limitField.Name.Contains("U"))
                            mUpperLimit = Convert.ToDouble(limitField.Value);
                        else
                            mLowerLimit = Convert.ToDouble(limitField.Value);
                    }
                }
            }
        }
    }
}
