// The register scene as its scene file holds it: register with its seven form panels, their inputs, labels and buttons.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds the account-forms scene. Each of the seven panels is a child object whose GameObject
	/// goes into a field on register; its inputs and message labels are built under it.
	/// </summary>
	static class RegisterScene
	{
		[Scene("register")]
		static void Make()
		{
			GameObject root = Build.Obj("register");
			root.AddComponent<UISprite>().spriteName = "registerBackground";
			register form = root.AddComponent<register>();
			Transform t = root.transform;
			form.registerAtlas = Build.Add<UIAtlas>("registerAtlas", t);
			// successObj is stored as a UILabel, not a GameObject.
			form.successObj = Build.Label("successObj", t);
			Build.Button("exitButton", t, "exitButton");

			// Panel writes the panel object to the form field through out and returns its
			// transform, so the inputs below are parented to that panel.
			Transform p = Panel(t, "registerObject", out form.registerObject, "registerSubmit", "registerCancle");
			form.register_username = Build.Input("register_username", p);
			form.register_funsName = Build.Input("register_funsName", p);
			form.register_password = Build.Input("register_password", p);
			form.register_repsword = Build.Input("register_repsword", p);
			form.register_username_msg = Build.Label("register_username_msg", p);
			form.register_funsName_msg = Build.Label("register_funsName_msg", p);
			form.register_password_msg = Build.Label("register_password_msg", p);
			form.register_repsword_msg = Build.Label("register_repsword_msg", p);

			p = Panel(t, "passwordObject", out form.passwordObject, "passwordSubmit", "passwordCancle");
			form.password_username = Build.Input("password_username", p);
			form.password_funsName = Build.Input("password_funsName", p);
			form.password_password = Build.Input("password_password", p);
			form.password_repsword = Build.Input("password_repsword", p);
			form.password_username_msg = Build.Label("password_username_msg", p);
			form.password_funsName_msg = Build.Label("password_funsName_msg", p);
			form.password_password_msg = Build.Label("password_password_msg", p);
			form.password_repsword_msg = Build.Label("password_repsword_msg", p);

			p = Panel(t, "giveScoreObject", out form.giveScoreObject, "giveScoreSubmit", "giveScoreCancle");
			form.giveScore_funsName = Build.Input("giveScore_funsName", p);
			form.giveScore_password = Build.Input("giveScore_password", p);
			form.giveScore_funsName_msg = Build.Label("giveScore_funsName_msg", p);
			form.giveScore_password_msg = Build.Label("giveScore_password_msg", p);

			// The pay panel has three submit buttons and no cancel button.
			p = Panel(t, "payScoreObject", out form.payScoreObject, "paySubmit_WX", "paySubmit_ALI", "paySubmit_UN");
			form.pay_name = Build.Input("pay_name", p);
			form.pay_score = Build.Input("pay_score", p);
			form.pay_name_msg = Build.Label("pay_name_msg", p);
			form.pay_score_msg = Build.Label("pay_score_msg", p);

			p = Panel(t, "pointScoreObject", out form.pointScoreObject, "pointScoreSubmit", "pointScoreCancle");
			form.pointCard = Build.Input("pointCard", p);
			form.pswdCard = Build.Input("pswdCard", p);
			form.scoreCard = Build.Input("scoreCard", p);
			form.pointCard_msg = Build.Label("pointCard_msg", p);
			form.pswdCard_msg = Build.Label("pswdCard_msg", p);
			form.scoreCard_msg = Build.Label("scoreCard_msg", p);

			// The note box of each request form is a text box whose label is the warn label the form reads.
			p = Panel(t, "playUpScoreObject", out form.playUpScoreObject, "playUpScoreSubmit");
			form.idUpScore = Build.Input("idUpScore", p);
			form.playUpScore = Build.Input("playUpScore", p);
			form.warnUpScore = Note(p, "upScoreNote", "warnUpScore");

			// The down-score panel mirrors the up-score panel: one submit button, two inputs and a
			// note whose label is the warn label.
			p = Panel(t, "playDownScoreObject", out form.playDownScoreObject, "playDownScoreSubmit");
			form.idDownScore = Build.Input("idDownScore", p);
			form.playDownScore = Build.Input("playDownScore", p);
			form.warnDownScore = Note(p, "downScoreNote", "warnDownScore");
		}

		/// <summary>
		/// With no button names the panel is bare. Each button is named by its string, which is
		/// also passed as its third argument.
		/// </summary>
		static Transform Panel(Transform parent, string name, out GameObject panel, params string[] buttons)
		{
			panel = Build.Obj(name, parent);
			foreach (string button in buttons)
				Build.Button(button, panel.transform, button);
			return panel.transform;
		}

		/// <summary>
		/// The input is named name and its label child is named label. Returning input.label makes
		/// the form's warn field and the input's displayed text the same UILabel.
		/// </summary>
		static UILabel Note(Transform parent, string name, string label)
		{
			UIInput input = Build.Input(name, parent);
			input.label = Build.Label(label, input.transform);
			return input.label;
		}
	}
}
