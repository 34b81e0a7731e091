// Helpers the scenes use to make objects as a scene file holds them: names, tags, components and inspector fields.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (tag != null) go.tag = tag;
			if (parent != null) go.transform.SetParent(parent, false);
			if (!active) go.SetActive(false);
			return go;
		}
		public static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
		{
			return Obj(name, parent, tag).AddComponent<T>();
		}
		public static UILabel Label(string name, Transform parent, string text = "")
		{
			UILabel l = Add<UILabel>(name, parent);
			l.text = text;
			return l;
		}
		public static UIInput Input(string name, Transform parent) { return Add<UIInput>(name, parent); }
		public static UIButton Button(string name, Transform parent, string sprite = "")
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<UISprite>().spriteName = sprite;
			UIButton b = go.AddComponent<UIButton>();
			b.normalSprite = sprite;
			return b;
		}
		public static UISprite Sprite(string name, Transform parent, string sprite = "")
		{
			UISprite s = Add<UISprite>(name, parent);
			s.spriteName = sprite;
			return s;
		}
		/// <summary>A chat panel: the send button (OnClick) holds button_chat, with the list, the input and its label.</summary>
		public static button_chat Chat(GameObject panel)
		{
			button_chat chat = Button("sendButton", panel.transform, "send").gameObject.AddComponent<button_chat>();
			chat.chatPlane = panel;
			chat.textList = Add<UITextList>("chatList", panel.transform);
			UIInput say = Input("chatInput", panel.transform);
			chat.playSayMessage = say.label = Label("chatText", say.transform);
			return chat;
		}

		/// <summary>Blank placeholder art: an empty sprite of that name.</summary>
		public static Sprite Art(string name) { return new Sprite(name); }
		public static Sprite[] Art(string prefix, int count)
		{
			Sprite[] list = new Sprite[count];
			for (int i = 0; i < count; i++) list[i] = new Sprite(prefix + i);
			return list;
		}

		/// <summary>Fills every AudioClip field left empty with a blank clip named after the field, as the inspector holds them.</summary>
		public static void BlankClips(MonoBehaviour target, Func<string, int> arraySize)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(AudioClip) && f.GetValue(target) == null) f.SetValue(target, new AudioClip(f.Name));
				else if (f.FieldType == typeof(AudioClip[]))
				{
					AudioClip[] a = (AudioClip[])f.GetValue(target);
					int n = arraySize(f.Name);
					if (a == null || a.Length < n) a = new AudioClip[n];
					for (int i = 0; i < a.Length; i++) if (a[i] == null) a[i] = new AudioClip(f.Name + i);
					f.SetValue(target, a);
				}
			}
		}
	}
}
