/// <summary>
/// Enumerations shared by instruments, treatment, ads settings and characters; CharNames order also
/// sets each face's x in the treatment scene.
/// </summary>
public enum InstrumentState
{
    NotAvaliableToWork,
    AvaliableToWork,
    WaitingPreviousTreatment,
    TreatmentEnd
}

/// <summary>
/// BaseInstrument moves between Disabled and AtStart on enable changes, and AtStart to Treating on
/// mouse down.
/// </summary>
public enum TreatmentState
{
    Disabled,
    AtStart,
    Treating,
    OnMouth
}

public enum InstrumentType
{
    SyringeGlobal,
    SyringeLocal
}

public enum InstrumentsGroupType
{
}

public enum AnesthesiaType
{
    Local,
    Global
}

public enum MouthStatisticType
{
    BadGumTeeth,
    GlobalAnesthesiaPoints
}

public enum AlignmentType
{
    ZoomedHorizontal
}

public enum AlignmentSide
{
    Left,
    Right
}

public enum Direction
{
    None,
    Up,
    Down
}

public enum Disease
{
    Caries,
    Garbage,
    Scurf,
    Yellow,
    Smell,
    Bacteries,
    Black,
    Broken
}

public enum CharNames
{
    Drug,
    BabyBoy,
    Papa,
    Mama,
    Liza
}

public enum DifficultStates
{
    none
}
