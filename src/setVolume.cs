using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class setVolume
{
	[DllImport("Winmm.dll")]
	public static extern int waveOutSetVolume(int hwo, uint pdwVolume);
	[DllImport("Winmm.dll")]
	public static extern uint waveOutGetVolume(int hwo, out uint pdwVolume);

	private float PERCENT = 10f; //总共10格

	/// <summary>
	/// 设置系统音量，传入值为0-10，0为无声，10为最大声，
	/// </summary>
	/// <param name="volume">传入0-10</param>
	public void setVolume_percent10(int volume)
	{
		// Example: volume 5 gives 65535 * 0.5 = 32767 after truncation; volume 10 gives 65535.
		uint v = (uint)(65535d * (volume / PERCENT));

		if (v < 0)
		{
			v = 0;
		}
		// Inputs above 10 scale past 65535, so v is capped to keep the channel within 16 bits.
		if (v > 65535)
		{
			v = 65535;
		}
		uint valueLeft = v;
		uint valueRight = v;
		// The high 16 bits hold one channel and the low 16 bits the other; both get the same
		// level.
		uint value = ((valueLeft << 16) | valueRight);
		waveOutSetVolume(0, value);
		Debug.Log("设置系统音量" + value);
	}

	/// <summary>
	/// 获取系统音量，
	/// 返回值为0-10，0为无声，10为最大声
	/// </summary>
	public float getVolume_percent10()
	{
		float setV = 0;
		uint packed;    //32位无符号整形
		uint result = waveOutGetVolume(0, out packed);
		uint leftV = (packed & 0x0000FFFF);
		uint rightV = (packed & 0xFFFF0000) >> 16;
		// The two channel levels are averaged, so equal channels give back the level itself,
		// e.g. 32767 * 10 / 65535 ≈ 5.
		setV = (((int.Parse(leftV.ToString()) + int.Parse(rightV.ToString())) / 2f * PERCENT) / 0xFFFF);
		Debug.Log("获取系统音量" + setV);
		return setV;
	}
}
