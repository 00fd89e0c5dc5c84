/*
 * Holds a snapshot of a mouth's condition: lists of Tooth objects per condition, living Bacterium
 * and SmellsCloud objects, anesthesia particle systems, and three flags. The constructor and the
 * Set methods store the given list references as they are, so later changes a caller makes to
 * those lists show up here, and a Set call swaps the whole list. GetCountOfDisease maps a Disease
 * value to the size of one list, so callers need not know which list backs each condition.
 */
using System.Collections.Generic;
using UnityEngine;

public class MouthStatistic
{
  /// <summary>
  /// Takes every list and flag at once and checks none for null; a null list stored here makes
  /// GetCountOfDisease throw when its Disease is requested.
  /// </summary>
  public MouthStatistic(List<Tooth> blackTeeth, List<Tooth> badGumTeeth, List<Tooth> brokenTeeth, List<Tooth> cariesTeeth, List<Tooth> yellowTeeth, List<Tooth> garbageTeeth, List<Tooth> scurfTeeth, List<Tooth> sealNecessityTeeth, List<Tooth> lightNecessityTeeth, List<Tooth> disablesTeeth, List<Bacterium> livingBacteriums, List<ParticleSystem> globalAnesthesiaPoints, List<SmellsCloud> smellsClouds, bool isNeedWater, bool isSalviaInMouth, bool areBracketsInstalled)
  {
    // Not a constructor input: it starts false, so a new statistic never reports all diseases as
    // cared for until a caller marks it.
    AreAllDiseasesCaried = false;
    BlackTeeth = blackTeeth;
    BadGumTeeth = badGumTeeth;
    BrokenTeeth = brokenTeeth;
    CariesTeeth = cariesTeeth;
    YellowTeeth = yellowTeeth;
    GarbageTeeth = garbageTeeth;
    ScurfTeeth = scurfTeeth;
    SealNecessityTeeth = sealNecessityTeeth;
    LightNecessityTeeth = lightNecessityTeeth;
    DisabledTeeth = disablesTeeth;
    LivingBacteriums = livingBacteriums;
    GlobalAnesthesiaPoints = globalAnesthesiaPoints;
    SmellsClouds = smellsClouds;
    IsNeedWater = isNeedWater;
    IsSalviaInMouth = isSalviaInMouth;
    AreBracketsInstalled = areBracketsInstalled;
  }

  public List<Tooth> BlackTeeth { get; private set; }
  public List<Tooth> BadGumTeeth { get; private set; }
  public List<Tooth> BrokenTeeth { get; private set; }
  public List<Tooth> CariesTeeth { get; private set; }
  public List<Tooth> YellowTeeth { get; private set; }
  public List<Tooth> GarbageTeeth { get; private set; }
  public List<Tooth> ScurfTeeth { get; private set; }
  public List<Tooth> SealNecessityTeeth { get; private set; }
  public List<Tooth> LightNecessityTeeth { get; private set; }
  public List<Tooth> DisabledTeeth { get; private set; }
  public List<Bacterium> LivingBacteriums { get; private set; }
  public List<ParticleSystem> GlobalAnesthesiaPoints { get; private set; }
  public List<SmellsCloud> SmellsClouds { get; private set; }
  public bool IsNeedWater { get; private set; }
  public bool IsSalviaInMouth { get; private set; }
  public bool AreBracketsInstalled { get; private set; }
  public bool AreAllDiseasesCaried { get; private set; }

  /// <summary>
  /// Returns the Count of the list tied to the given Disease; for example, Disease.Smell with three
  /// clouds in SmellsClouds gives 3. Smell and Bacteries count SmellsClouds and LivingBacteriums
  /// rather than teeth.
  /// </summary>
  public int GetCountOfDisease(Disease diseaseToGet)
  {
    var diseaseCount = 0;

    // Any Disease value without a case here keeps the initial 0. BadGumTeeth, SealNecessityTeeth,
    // LightNecessityTeeth, DisabledTeeth and GlobalAnesthesiaPoints have no Disease mapped to
    // them, so this method never counts them.
    switch (diseaseToGet)
    {
      case Disease.Caries:
        diseaseCount = CariesTeeth.Count;
        break;
      
      case Disease.Garbage:
        diseaseCount = GarbageTeeth.Count;
        break;
      
      case Disease.Scurf:
        diseaseCount = ScurfTeeth.Count;
        break;
      
      case Disease.Yellow:
        diseaseCount = YellowTeeth.Count;
        break;
      
      case Disease.Smell:
        diseaseCount = SmellsClouds.Count;
        break;
      
      case Disease.Bacteries:
        diseaseCount = LivingBacteriums.Count;
        break;
      
      case Disease.Black:
        diseaseCount = BlackTeeth.Count;
        break;
      
      case Disease.Broken:
        diseaseCount = BrokenTeeth.Count;
        break;
      
    }

    return diseaseCount;
  }
  
  /// <summary>
  /// Each setter replaces the stored reference rather than editing the old list, so code still
  /// holding the previous list no longer sees this statistic's current state.
  /// </summary>
  public void SetBlackTeeth(List<Tooth> blackTeeth) => 
    BlackTeeth = blackTeeth;
  
  public void SetBadGumTeeth(List<Tooth> badGumTeeth) =>
    BadGumTeeth = badGumTeeth;
  
  public void SetBrokenTeeth(List<Tooth> brokenTeeth) =>
    BrokenTeeth = brokenTeeth;
  
  public void SetCariesTeeth(List<Tooth> cariesTeeth) =>
    CariesTeeth = cariesTeeth;
  
  public void SetYellowTeeth(List<Tooth> yellowTeeth) =>
    YellowTeeth = yellowTeeth;
  
  public void SetGarbageTeeth(List<Tooth> garbageTeeth) =>
    GarbageTeeth = garbageTeeth;
  
  public void SetScurfTeeth(List<Tooth> scurfTeeth) =>
    ScurfTeeth = scurfTeeth;
  
  public void SetSealNecessityTeeth(List<Tooth> sealNecessityTeeth) =>
    SealNecessityTeeth = sealNecessityTeeth;
  
  public void SetLightNecessityTeeth(List<Tooth> lightNecessityTeeth) =>
    LightNecessityTeeth = lightNecessityTeeth;
  
  public void SetLivingBacteriums(List<Bacterium> livingBacteriums) =>
    LivingBacteriums = livingBacteriums;
  
  public void SetGlobalAnesthesiaPoints(List<ParticleSystem> globalAnesthesiaPoints) =>
    GlobalAnesthesiaPoints = globalAnesthesiaPoints;
  
  public void SetSmellsClouds(List<SmellsCloud> smellsClouds) =>
    SmellsClouds = smellsClouds;
  
  public void SetDisabledTeeth(List<Tooth> disabledTeeth) =>
    DisabledTeeth = disabledTeeth;
  
  public void SetWaterNecessity(bool waterNecessity) =>
    IsNeedWater = waterNecessity;

  public void SetSalviaInMouth(bool isSalviaInMouth) =>
    IsSalviaInMouth = isSalviaInMouth;

  /// <summary>
  /// The only way AreAllDiseasesCaried changes after construction.
  /// </summary>
  public void SetAllDiseasesCaried(bool asAllDiseasedCaried) =>
    AreAllDiseasesCaried = asAllDiseasedCaried;

  public void SetAreBracketsInstalled(bool areBracketsInstalled) =>
    AreBracketsInstalled = areBracketsInstalled;
}
