using UnityEngine;

/// <summary>
/// Добавляет свойство-обёртку для получения ссылки на Transform 
/// </summary>
public class UnityObject : MonoBehaviour
{
	/// <summary>
	/// Filled on the first read of transform and reused afterwards.
	/// </summary>
	private Transform _transform;

	public new Transform transform
	{
		get
		{
			// Unity's == null is also true for a destroyed Transform, so in that case it is
			// fetched again.
			if (_transform == null)
				_transform = base.transform;

			return _transform;
		}
	}
}
