/*
 * Builds the war variant of a faction report. The base layout uses the military colour, and white
 * markers fill the empty slots up to ten. A camouflage texture covers the panel, and the war icon
 * is flagged when the war began on the current turn. CreateCross lays out normal markers in one
 * row of ten, overlapping by the five units of _offset, and gold ones in a second row below.
 */
using UnityEngine;

public class WarReport : FactionReport
{
  protected override Color _flipColor
  {
    get { return Palette.Millitary; }
  }

  protected override Color _positiveColor
  {
    get { return Palette.Red; }
  }

  public override void Create(Faction faction, Color color, bool isPassion)
  {
    _offset = -5;
    // The color argument is ignored; the base always gets Palette.Millitary.
    base.Create(faction, Palette.Millitary, isPassion);

    // Reputation 7 gives white markers at slots 7, 8 and 9; 10 or more gives none.
    for(int i = faction.Reputation; i < 10; ++i)
    {
      CreateCross(i, Color.white).gameObject.transform.Translate(0f, 0f, 0.01f);
    }

    // Camouflage
    RectMesh camouflage = new GameObject("Camouflage").AddComponent<RectMesh>();
    camouflage.transform.parent = transform;
    camouflage.transform.localPosition = new Vector3(0f, 0f, -0.05f);
    camouflage.Build(Instantiate<Material>(Resources.Load<Material>("Materials/Camouflage")), new Vector3(Help.TargetScreenSize.x, Height, 0f));
    camouflage.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1.35f * Help.TargetScreenScale.x, 0.27f);
    camouflage.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, 0.02f);

    // War Icon
    CreateStatusIcon("WarIcon", GlobalEvents.Instance.War.FirstTurn == GameSession.Current.Turns);
  }

  protected override KGUI CreateCross(int num, Color color, bool isGold = false, bool live = false)
  {
    // Only slots 0 to 9 exist; callers get null past that.
    if(num >= 10)
    {
      return null;
    }

    KSprite sprite = new GameObject("W").AddComponent<KSprite>();
    {
      sprite.transform.parent = _xPanel.transform;
      sprite.CollectionPath = "Atlases/Gameplay/Gameplay";
      sprite.SpritePath = "WarWeapon";
      // Teal markers are drawn red.
      sprite.Color = color == Palette.Teal ? Palette.Red : color;
      sprite.Load();
    }
    Items.Add(sprite);

    // Slot 0's size sets the spacing of every later marker, so slot 0 must be created first.
    if(num == 0 && !isGold)
    {
      _xSize = sprite.Size;
    }

    if(isGold)
    {
      if(_faction.Reputation > GameConst.REPUTATION_MAX_TWICE)
      {
        if(!live)
        {
          // Gold markers are squeezed so indices 0 to Reputation-11 span nine normal gaps: spacing
          // = 9(w+offset)/(Reputation-11); with w 40 and offset -5, Reputation 29 gives 315/18 =
          // 17.5.
          float offsetX = ((_xSize.x + _offset) * 9f) / (_faction.Reputation - 10 - 1) - _xSize.x;
          sprite.transform.localPosition = new Vector3(num * (_xSize.x + offsetX), -_xSize.y - _offset * 0.5f, 0f);
        }
        else
        {
          // A live gold marker takes the tenth slot position.
          sprite.transform.localPosition = new Vector3(9f * (_xSize.x + _offset), -_xSize.y - _offset * 0.5f, 0f);
        }
      }
      else
      {
        sprite.transform.localPosition = new Vector3(num * (_xSize.x + _offset), -_xSize.y - _offset * 0.5f, 0f);
      }
    }
    else
    {
      // With w 40 and offset -5, slot 3 sits at x = 105.
      sprite.transform.localPosition = new Vector3(num * (_xSize.x + _offset), 0f, 0f);
    }

    return sprite;
  }
}
