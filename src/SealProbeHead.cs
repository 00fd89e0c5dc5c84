/*
 * Acts as the probe tip's trigger. It loads material on touching the object named
 * "seal_material_instrument", which shrinks that material. On touching an unsealed "Seal"-tagged
 * tooth while loaded, it seals the tooth with a sprite and empties. Its own SpriteRenderer shows
 * whether material is loaded.
 */
using OBTAVEL;
using UnityEngine;

public class SealProbeHead : MonoBehaviour
{
    [SerializeField] private Sprite _sealedSprite;

    private SealProbe _sealProbe;

    private SpriteRenderer _material;
    public bool HaveMaterial { get; private set; }

    public void InitSealProbeHead(SealProbe sealProbe)
    {
        _sealProbe = sealProbe;
        _material = GetComponent<SpriteRenderer>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The HaveMaterial guard stops repeated contacts from loading again and shrinking the
        // material more than once.
        if (other.name == "seal_material_instrument" && !HaveMaterial)
        {
            AudioController.PlaySound("Nab smes", StreamGroup.FX, 1, false);
            HaveMaterial = true;
            _material.enabled = true;

            var materialInstrument = other.GetComponent<SealMaterial>();
            materialInstrument.DecreaseSize();
        }

        // Only a loaded head seals, and only teeth not yet sealed; sealing then empties it for the
        // next load.
        if (other.tag == "Seal" && !other.GetComponent<SealState>().HasSeaed && HaveMaterial)
        {
            AudioController.PlaySound("Нанесение пасты", StreamGroup.FX, 1, false);

            var seal = other.GetComponent<SealState>();
            seal.ActivateSeal(_sealedSprite);
            HaveMaterial = false;
            _material.enabled = false;
        }
    }
}
