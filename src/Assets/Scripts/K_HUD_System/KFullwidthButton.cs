/*
 * A KSimpleButton variant that plays a horizontal flip on each press unless IsManualFlip is set,
 * and makes its label follow the button color's alpha.
 */
using UnityEngine;

public class KFullwidthButton : KSimpleButton
{
	public bool IsManualFlip;

	public override void Load()
	{
		base.Load();
		OnPressed+=(sender,e)=>{
			if(!IsManualFlip){
				Animations.HorizontalFlip(this);
			}
		};
	}

	public override Color Color
	{
		get
		{
			if(!_isLoaded)Load();
			return _mesh.Color;
		}
		set
		{
			if(!_isLoaded)Load();
			_mesh.Color = value;
			if(Label!=null)
				Label.Color = new Color(Label.Color.r,Label.Color.g,Label.Color.b,value.a);
		}		
	}
}
