using UnityEngine;

///
/// NcEffect sample.
///
/// エフェクト再生用スクリプトサンプル
///
/// ※サンプル用です。
/// 　サンプルとしてこのスクリプトを提供しますが、
///   NcEffectによるエフェクトを使用する場合、このスクリプトは使用必須ではありません。
///   本スクリプト内容を参考にして、プロジェクトに合わせたものを使用するように実装してください。
///   ※もちろんこのサンプルスクリプトをそのまま改変して使用することも可能です。
///
public class EffectScriptSample : NcEffectBehaviour
{
	///
	/// Awake.
	///
	private void Awake()
	{
	}

	/// 
	/// Start.
	/// 
	private void Start()
	{
	}

	///
	/// Update.
	/// 
	void Update()
	{

	}
	
	///
	/// FixedUpdate.
	/// 
	void FixedUpdate()
	{
		
	}

	/// 
	/// LateUpdate.
	/// 
	public void LateUpdate()
	{
	}

	/// <summary>
	/// Like the other message methods here, this has an empty body, so the component adds nothing
	/// beyond NcEffectBehaviour.
	/// </summary>
	private void OnDrawGizmos()
	{
	}
}
