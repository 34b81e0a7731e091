using LuaInterface;
using UnityEngine;

public class HelloWorld : MonoBehaviour
{
	void Start()
	{
		// Both chunks below run in this one interpreter, in order; then it is closed.
		LuaState lua = new LuaState();

		string hello = @"print('22222hello world 世界')";
		lua.DoString(hello);

		hello = @"print('555555555 world 世界')";
		lua.DoString(hello);
		lua.Dispose();
	}

	// Update is called once per frame
	void Update()
	{

	}
}
