// The Lua smoke-test scene: one object with HelloWorld.
namespace Host
{
	static class HelloWorldScene
	{
		[Scene("helloWorld")]
		static void Make()
		{
			Build.Add<HelloWorld>("HelloWorld");
		}
	}
}
