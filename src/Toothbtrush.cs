/*
 * A toothbrush instrument that wires its head on init, stops the head's bubbles when a drag ends,
 * and decides its state from the scurf teeth of its own mouth statistic rather than the one passed
 * in.
 */
using UnityEngine;

public class Toothbtrush : BaseInstrument
{
    [SerializeField] private ToothbrushHead _toothbrushHead;

    protected override void Initialization()
    {
        _toothbrushHead.InitToothBrushHead(this);
    }

    protected override void OnDragEnd()
    {
        _toothbrushHead.StopBubblesEffect();
    }

    public override bool IsInstrumentNecessary(MouthStatistic statisticsToCheck, InstrumentsGroupType instrumetnGroupType)
    {
        // Brushing treats the scurf; once none is left, a toothbrush that was in use ends.
        if (_currentMouthStatistic.ScurfTeeth.Count > 0)
        {
            UsingStateOfInstument = InstrumentState.AvaliableToWork;
        }
        else if (UsingStateOfInstument == InstrumentState.AvaliableToWork || UsingStateOfInstument == InstrumentState.TreatmentEnd)
        {
            UsingStateOfInstument = InstrumentState.TreatmentEnd;
        }
        else
        {
            // No scurf is left and the brush was never available, so it stays out of use.
            UsingStateOfInstument = InstrumentState.NotAvaliableToWork;
        }

        return UsingStateOfInstument == InstrumentState.AvaliableToWork;
    }
}
