/*
 * Draws an integer with digit sprites on the child renderers of one object. init must run first,
 * either directly or through the parameterised constructor; it binds child "num"+i to slot i and
 * takes numPic[d] as the sprite for digit d. Each show method splits the number into digits
 * ones-first, with digits[i] holding the i-th lowest digit or -1 past the top. The digits are then
 * placed from slot 0, packed into the last slots, or centred.
 */
using UnityEngine;

public class showNum
{
	private GameObject showObj;
	private Sprite[] numPic = new Sprite[10];
	private SpriteRenderer[] picRender;
	private int length;
	private bool showZero;

	public showNum(GameObject obj, Sprite[] sPic, bool zero = false)
	{
		init(obj, sPic, zero);
	}

	public showNum()
	{

	}

	public void init(GameObject obj, Sprite[] sPic, bool zero = false)
	{
		showZero = zero;
		showObj = obj;
		numPic = sPic;
		if (sPic.Length != 10) Debug.LogError("not enough picture plane");
		// The child count sets how many digits fit, and the lookup below needs children named num0
		// up to num(length-1).
		length = showObj.transform.childCount;
		if (length < 1) Debug.LogError("this Object not child plane");

		picRender = new SpriteRenderer[length];
		for (int i = 0; i < length; i++)
		{
			GameObject child = showObj.transform.FindChild("num" + i.ToString()).gameObject;
			picRender[i] = child.GetComponent<SpriteRenderer>();
		}
	}

	public void showNoZero(int num)
	{
		int digitCount = 0;
		if (showObj == null) Debug.LogError("show object null");
		// Zero blanks every slot here, unlike the other show methods, which draw a single 0.
		if (num == 0)
		{
			for (int i = 0; i < length; i++)
			{
				picRender[i].sprite = null;
			}
			return;
		}

		int[] digits = new int[length];
		int original = num;
		for (int i = 0; i < length; i++)
		{
			picRender[i].sprite = null;
			digits[i] = -1;
			if (num == 0)
			{
				continue;
			}
			digits[i] = (num % 10);
			num /= 10;
		}

		for (int i = 0; i < length; i++)
		{
			if (digits[i] >= 0)
			{
				digitCount++;
			}
		}
		// A leftover num means the number has more digits than there are slots: 345 on two slots
		// logs the error and shows 45.
		if (num > 0)
		{
			Debug.LogError("show nuber out of range");
		}

		// With 42 on five slots, digitCount is 2 and start is 1, so slots 1 and 2 get 2 and 4.
		int start = (length - digitCount) / 2;
		if (original == 0)
		{
			picRender[start].sprite = numPic[0];
		}
		else
		{
			for (int i = 0; i < digitCount; i++)
			{
				if (digits[i] >= 0)
				{
					picRender[i + start].sprite = numPic[digits[i]];
				}
			}
		}
	}

	public void show(int num)
	{
		int digitCount = 0;
		if (showObj == null) Debug.LogError("show object null");

		int[] digits = new int[length];
		int original = num;
		for (int i = 0; i < length; i++)
		{
			picRender[i].sprite = null;
			digits[i] = -1;
			if (num == 0)
			{
				continue;
			}
			digits[i] = (num % 10);
			num /= 10;
		}
		if (original == 0)
		{
			picRender[0].sprite = numPic[0];
		}
		else
		{
			for (int i = 0; i < length; i++)
			{
				if (digits[i] >= 0)
				{
					digitCount++;
				}
			}
			if (num > 0)
			{
				Debug.LogError("show nuber out of range");
			}

			for (int i = 0; i < length; i++)
			{
				if (digits[i] >= 0)
				{
					picRender[i].sprite = numPic[digits[i]];
				}
				else if (showZero)
				{
					picRender[i].sprite = numPic[0];
				}
				else
				{
					picRender[i].sprite = null;
				}
			}
		}
	}

	public void showLeft(int num)
	{
		int digitCount = 0;
		if (showObj == null) Debug.LogError("show object null");

		int[] digits = new int[length];
		int original = num;
		for (int i = 0; i < length; i++)
		{
			picRender[i].sprite = null;
			digits[i] = -1;
			if (num == 0)
			{
				continue;
			}
			digits[i] = (num % 10);
			num /= 10;
		}
		if (original == 0)
		{
			picRender[length - 1].sprite = numPic[0];
		}
		else
		{
			for (int i = 0; i < length; i++)
			{
				if (digits[i] >= 0)
				{
					digitCount++;
				}
			}
			if (num > 0)
			{
				Debug.LogError("show nuber out of range");
			}

			// Packs the digits into the highest slots: 42 on five slots puts 2 in slot 3 and 4 in
			// slot 4.
			for (int i = 0; i < digitCount; i++)
			{
				int slot = length - digitCount + i;
				picRender[slot].sprite = numPic[digits[i]];
			}
		}
	}

	public void showCenter(int num)
	{
		int digitCount = 0;
		if (showObj == null) Debug.LogError("show object null");

		int[] digits = new int[length];
		int original = num;
		for (int i = 0; i < length; i++)
		{
			picRender[i].sprite = null;
			digits[i] = -1;
			if (num == 0)
			{
				continue;
			}
			digits[i] = (num % 10);
			num /= 10;
		}

		for (int i = 0; i < length; i++)
		{
			if (digits[i] >= 0)
			{
				digitCount++;
			}
		}
		if (num > 0)
		{
			Debug.LogError("show nuber out of range");
		}

		// For zero, digitCount is 0, so start is length/2, which is slot 2 of five.
		int start = (length - digitCount) / 2;
		if (original == 0)
		{
			picRender[start].sprite = numPic[0];
		}
		else
		{
			for (int i = 0; i < digitCount; i++)
			{
				if (digits[i] >= 0)
				{
					picRender[i + start].sprite = numPic[digits[i]];
				}
			}
		}
	}
}
