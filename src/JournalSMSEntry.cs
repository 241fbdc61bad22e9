/*
 * Fills one journal row from an SMS message action. Setup keeps the message, picks the contact
 * sprite and takes a timestamp from the message's localization child. It then chooses one of four
 * sets of label positions and background sprite: two for ordinary conversations, split by whether
 * the row gets the JOURNAL_CODE_SMS_ME label, and two for conversations flagged specialSMS.
 * ShowFullMessage then grows the background to fit the wrapped text, and the row's tweens are
 * either frozen at a fixed factor or restarted.
 */
using System;
using UnityEngine;

public class JournalSMSEntry : T_C714B4A0
{
	public void Awake()
	{
		// Tweens start disabled; Setup later either samples them at a fixed factor or resets them
		// to play.
		this.m_tween.EnableTweens(false);
	}

	public string sender
	{
		get
		{
			// Null before Setup and after Release.
			if (this.m_SMS != null)
			{
				return this.m_SMS.sender;
			}
			return null;
		}
	}

	public void Setup(Game.SMSMessageAction sms, int index, bool playTween = false)
	{
		this.m_SMS = sms;
		// sms is dereferenced at once, so it must not be null.
		this.m_contactPic.spriteName = T_408CFC35.GetContactSprite(this.m_SMS.sender);
		_15C6DD6D9.T_8B65263E localization = this.m_SMS.GetChild(typeof(_15C6DD6D9.T_8B65263E)) as _15C6DD6D9.T_8B65263E;
		// Without a localization child the timestamp is blanked, so the label never keeps earlier
		// text.
		if (localization != null)
		{
			this.m_timeStamp.text = localization.actionText;
			this.m_timeStamp.textKey = localization.localizationKey;
		}
		else
		{
			this.m_timeStamp.text = string.Empty;
			this.m_timeStamp.textKey = string.Empty;
		}
		if (!this.m_SMS.SMSParent.specialSMS)
		{
			// The sender matches either as lowercase "chloe" or as the upper-cased key
			// SMS_CHARACTER_CHLOE. Such rows get the ME label, the picture at the right with text
			// at the left, the outline background and the divider line shown.
			if (this.m_SMS.sender.ToLowerInvariant().Equals("chloe") || this.m_SMS.sender.ToUpper().Equals("SMS_CHARACTER_CHLOE"))
			{
				this.m_contactName.text = string.Format("{0}: {1}", T_A7F32A9D.Get("JOURNAL_CODE_SMS_FROM"), T_A7F32A9D.Get("JOURNAL_CODE_SMS_ME"));
				this.m_contactPic.transform.localPosition = JournalSMSEntry.POS_CHLOE_PIC;
				this.m_contactName.transform.localPosition = JournalSMSEntry.POS_CHLOE_NAME;
				this.m_messageLabel.transform.localPosition = JournalSMSEntry.POS_CHLOE_MESSAGE;
				this.m_timeStamp.transform.localPosition = JournalSMSEntry.POS_CHLOE_TIMESTAMP;
				this.m_background.spriteName = JournalSMSEntry.BACKGROUND_NAME_CHLOE_SMS;
				this.m_backgroundLine.gameObject.SetActive(true);
			}
			else
			{
				this.m_contactName.text = string.Format("{0}: {1}", T_A7F32A9D.Get("JOURNAL_CODE_SMS_FROM"), T_A7F32A9D.Get(this.m_SMS.sender));
				this.m_contactPic.transform.localPosition = JournalSMSEntry.POS_PIC;
				this.m_contactName.transform.localPosition = JournalSMSEntry.POS_NAME;
				this.m_messageLabel.transform.localPosition = JournalSMSEntry.POS_MESSAGE;
				this.m_timeStamp.transform.localPosition = JournalSMSEntry.POS_TIMESTAMP;
				this.m_background.spriteName = JournalSMSEntry.BACKGROUND_NAME_SMS;
				this.m_backgroundLine.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_contactName.text = string.Format("{0}: {1}", T_A7F32A9D.Get("JOURNAL_CODE_SMS_FROM"), T_A7F32A9D.Get(this.m_SMS.sender));
			// Special conversations only move the background line and leave its visibility as it
			// was. Senders containing "james" get the hollow sprite, and all others get the solid
			// one.
			if (this.m_SMS.sender.ToLowerInvariant().Contains("james"))
			{
				this.m_contactPic.transform.localPosition = JournalSMSEntry.POS_PIC_JAMES;
				this.m_contactName.transform.localPosition = JournalSMSEntry.POS_NAME_JAMES;
				this.m_messageLabel.transform.localPosition = JournalSMSEntry.POS_MESSAGE_JAMES;
				this.m_timeStamp.transform.localPosition = JournalSMSEntry.POS_TIMESTAMP_JAMES;
				this.m_backgroundLine.transform.localPosition = JournalSMSEntry.BACKGROUND_LINE_POS_JAMES;
				this.m_background.spriteName = JournalSMSEntry.BACKGROUND_NAME_JAMES_MONSTERMAKER;
			}
			else
			{
				this.m_contactPic.transform.localPosition = JournalSMSEntry.POS_PIC_MONSTERMAKER;
				this.m_contactName.transform.localPosition = JournalSMSEntry.POS_NAME_MONSTERMAKER;
				this.m_messageLabel.transform.localPosition = JournalSMSEntry.POS_MESSAGE_MONSTERMAKER;
				this.m_timeStamp.transform.localPosition = JournalSMSEntry.POS_TIMESTAMP_MONSTERMAKER;
				this.m_backgroundLine.transform.localPosition = JournalSMSEntry.BACKGROUND_LINE_POS_MONSTERMAKER;
				this.m_background.spriteName = JournalSMSEntry.BACKGROUND_NAME_OTHER;
			}
		}
		this.ShowFullMessage();
		// Without playTween every tween is posed at factor 0.5 and stopped; with it, the tweens
		// are reset to play instead.
		if (!playTween)
		{
			this.SetTweenFactor(0.5f, false);
		}
		else
		{
			this.m_tween.ResetTweens(true);
		}
	}

	public void ShowMinBG()
	{
		// Collapses to the base height with no extra rows, however long the text is.
		if (!this.m_SMS.SMSParent.specialSMS)
		{
			this.m_background.height = 211;
		}
		else
		{
			this.m_background.height = 155;
		}
	}

	public void ShowFullMessage()
	{
		// The content serves as both the displayed text and the localization key.
		this.m_messageLabel.text = this.m_SMS.content;
		this.m_messageLabel.textKey = this.m_SMS.content;
		int num;
		string text = string.Empty;
		// The line count num comes from IdolNguiText.WrapText after the label is refreshed when it
		// has no LocalizedLabel, and otherwise from the localized label's own Wrap.
		if (this.m_messageLabel.LocalizedLabel == null)
		{
			this.m_messageLabel.UpdateIdolNguiText();
			IdolNguiText.WrapText(this.m_messageLabel.text, ref text, out num, false);
		}
		else
		{
			this.m_messageLabel.LocalizedLabel.Wrap(this.m_messageLabel.LocalizedLabel.text, ref text, out num);
		}
		// Each base height covers two lines, and every further line adds 41. Five lines in an
		// ordinary row give 211 + 3 * 41 = 334; four lines in a special one give 155 + 2 * 41 =
		// 237.
		if (!this.m_SMS.SMSParent.specialSMS)
		{
			if (num > 2)
			{
				this.m_background.height = 211 + (num - 2) * 41;
			}
			else
			{
				this.m_background.height = 211;
			}
		}
		else if (num > 2)
		{
			this.m_background.height = 155 + (num - 2) * 41;
		}
		else
		{
			this.m_background.height = 155;
		}
	}

	/// <summary>
	/// Every tween is set to factor. With play it runs forward from there; otherwise it is sampled
	/// at factor and disabled so the pose holds.
	/// </summary>
	public void SetTweenFactor(float factor, bool play)
	{
		for (int i = 0; i < this.m_tween.m_tweens.Length; i++)
		{
			this.m_tween.m_tweens[i].tweenFactor = factor;
			if (play)
			{
				this.m_tween.m_tweens[i].PlayForward();
			}
			else
			{
				this.m_tween.m_tweens[i].Sample(factor, false);
				this.m_tween.m_tweens[i].enabled = false;
			}
		}
	}

	public override void Release()
	{
		this.m_SMS = null;
		base.Release();
	}

	private static Vector2 POS_CHLOE_PIC = new Vector2(505f, -14f);

	private static Vector2 POS_CHLOE_NAME = new Vector2(20f, -43f);

	private static Vector2 POS_CHLOE_MESSAGE = new Vector2(20f, -67f);

	private static Vector2 POS_CHLOE_TIMESTAMP = new Vector2(484f, -43f);

	private static string BACKGROUND_NAME_CHLOE_SMS = "text_box_outline";

	private static Vector2 POS_PIC = new Vector2(22f, -14f);

	private static Vector2 POS_NAME = new Vector2(146f, -43f);

	private static Vector2 POS_MESSAGE = new Vector2(145f, -66f);

	private static Vector2 POS_TIMESTAMP = new Vector2(607f, -43f);

	private static string BACKGROUND_NAME_SMS = "text_box_solid";

	private static Vector2 POS_PIC_JAMES = new Vector2(533f, -30f);

	private static Vector2 POS_NAME_JAMES = new Vector2(34f, -43f);

	private static Vector2 POS_MESSAGE_JAMES = new Vector2(33f, -66f);

	private static Vector2 POS_TIMESTAMP_JAMES = new Vector2(497f, -43f);

	private static Vector2 BACKGROUND_LINE_POS_JAMES = new Vector2(5f, -50f);

	private static string BACKGROUND_NAME_JAMES_MONSTERMAKER = "phone_burner_box_hollow";

	private static Vector2 POS_PIC_MONSTERMAKER = new Vector2(22f, -30f);

	private static Vector2 POS_NAME_MONSTERMAKER = new Vector2(146f, -43f);

	private static Vector2 POS_MESSAGE_MONSTERMAKER = new Vector2(145f, -66f);

	private static Vector2 POS_TIMESTAMP_MONSTERMAKER = new Vector2(607f, -43f);

	private static Vector2 BACKGROUND_LINE_POS_MONSTERMAKER = new Vector2(100f, -50f);

	private static string BACKGROUND_NAME_OTHER = "phone_burner_box_solid";

	public UISprite m_contactPic;

	public T_A243E23D m_contactName;

	public T_A243E23D m_messageLabel;

	public T_A243E23D m_timeStamp;

	public UISprite m_background;

	public UISprite m_backgroundLine;

	public T_4609CBAE m_tween;

	private Game.SMSMessageAction m_SMS;

	/// <summary>
	/// ShowMinBG and ShowFullMessage repeat 211, 155 and 41 as literals instead of reading these
	/// constants, so keep both in step.
	/// </summary>
	private const int MIN_BG_SIZE = 211;

	private const int MIN_BG_SIZE_CONVO = 155;

	private const int EXTRA_PER_ROW = 41;
}
