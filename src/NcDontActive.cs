using UnityEngine;

///
/// NcDontActive
///
public class NcDontActive : NcEffectBehaviour
{
	///
	/// Awake
	///
	/// エフェクトを削除したい場合には必須
	///
	void Awake()
	{
		// The object carrying this component is removed as soon as it wakes.
		Destroy(gameObject);
	}

	///
	/// OnEnable
	///
	/// 指定オブジェクトが非表示から表示に切り替わった時に呼ばれる
	///
	void OnEnable()
	{
	}

}
