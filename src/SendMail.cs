/*
 * Drives a mail form. OnEnable prefills the receiver from the static sendID and clears the other
 * fields. FixID and FixCoin tidy what is typed, and Send checks the input before asking the game
 * server to deliver. Mail carrying coins goes through a confirmation window first. The coin cost
 * is charged only in OnMailSent once the server reports no error, and that also starts a cooldown.
 */
using UnityEngine;
using System.Collections.Generic;
using ZallaDexLogin;

public class SendMail : MBehaviour {
	/// <summary>
	/// OnEnable reads this value and OnDisable clears it back to 0.
	/// </summary>
	public static int sendID = 0;

	public UIInput receiverID;
	public UIInput subject;
	public UIInput message;
	public UIInput coin;

	float timer;
	int receiver;
	long coinSent;
	/// <summary>
	/// Maps ASCII and full-width digits to ASCII digits; FixID drops any other character.
	/// </summary>
	Dictionary<char, char> numDict = new Dictionary<char, char>(){
		{'0', '0'},
		{'1', '1'},
		{'2', '2'},
		{'3', '3'},
		{'4', '4'},
		{'5', '5'},
		{'6', '6'},
		{'7', '7'},
		{'8', '8'},
		{'9', '9'},
		{'０', '0'},
		{'１', '1'},
		{'２', '2'},
		{'３', '3'},
		{'４', '4'},
		{'５', '5'},
		{'６', '6'},
		{'７', '7'},
		{'８', '8'},
		{'９', '9'}
	};
	/// <summary>
	/// The amount plus a 5% fee rounded up. For example, 100 costs 105 and 150 costs 150 +
	/// ceil(7.5) = 158.
	/// </summary>
	long coinCost { get { return coinSent + (long)Mathf.Ceil(coinSent * 0.05f); } }

	void OnEnable() {
		// Only IDs above 100000000 are shown, split into three groups of three digits, so
		// 123456789 becomes 123.456.789.
		if (sendID > 100000000) {
			string temp = sendID.ToString();
			receiverID.value = temp.Substring(0, 3) + '.' + temp.Substring(3, 3) + '.' + temp.Substring(6, 3);
		} else {
			receiverID.value = string.Empty;
		}
		subject.value = string.Empty;
		message.value = string.Empty;
		coin.value = string.Empty;
	}

	void OnDisable() {
		sendID = 0;
	}

	/// <summary>
	/// Rebuilds the receiver text from its digits, adding a dot after the third and sixth digit and
	/// stopping at the 11-character ddd.ddd.ddd form. A trailing dot is trimmed, so "１２３" becomes
	/// "123".
	/// </summary>
	public void FixID() {
		string correct = string.Empty;
		for (int i = 0; i < receiverID.value.Length; i++) {
			if (numDict.ContainsKey(receiverID.value[i])) {
				correct += numDict[receiverID.value[i]];
			}
			if (correct.Length == 3) {
				correct += '.';
			}
			if (correct.Length == 7) {
				correct += '.';
			}

			if (correct.Length >= 11) {
				break;
			}
		}
		
		if (correct.Length > 0 && correct[correct.Length-1] == '.') {
			correct = correct.Substring(0, correct.Length-1);
		}
		receiverID.value = correct;
	}

	public void FixCoin() {
		long amount = 0L;

		if (this.coin.value.Length < 1) {
			return;
		} else {
			// An unparsable value leaves amount at 0, so the text stays as typed.
			long.TryParse(this.coin.value, out amount);

			if (amount == 0L) {
				return;
			}
		}

		if (amount < 0L) {
			amount = -amount;
		}

		this.coin.value = amount.ToString();
	}

	public void Send() {
		if (Time.unscaledTime < timer) {
			TextEffect.Notice(TextLocalization.Language.text("waitResend"));
			return;
		}

		// Only the full ddd.ddd.ddd form that FixID builds passes this check.
		if (receiverID.value.Length != 11) {
			return;
		}

		if (subject.value.Length == 0) {
			return;
		}

		if (message.value.Length == 0) {
			return;
		}

		coinSent = 0L;
		if (coin.value.Length > 0) {
			long.TryParse(coin.value, out coinSent);
		}

		if (coinSent < 0L) {
			coinSent = -coinSent;
		}

		// Any nonzero amount is raised to at least 100 coins before the cost is checked.
		if (coinSent > 0L && coinSent < 100L) {
			coinSent = 100L;
		}
		if (!PXSave.canAfford(new ItemCost(InGameCurrency.coin, coinCost))) {
			TextEffect.Notice(TextLocalization.Language.text("cannotAfford"));
			return;
		}

		receiver = 0;
		// The receiver and coinSent are kept in fields so that OnConfirmSending later sends the
		// same values.
		int.TryParse(receiverID.value.Replace(".", string.Empty), out receiver);
		if (receiver < 100000000) {
			return;
		}

		if (coinSent == 0L) {
			Loading.WaitShow();
			GameServer.sendMail(receiver, subject.value, message.value, coinSent, OnMailSent);
		} else {
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmSendCoin"), 
				new ItemCost(InGameCurrency.coin, coinCost), OnConfirmSending);
		}
	}

	void OnConfirmSending(bool confirm) {
		if (confirm) {
			Loading.WaitShow();
			GameServer.sendMail(receiver, subject.value, message.value, coinSent, OnMailSent);
		}
	}

	void OnMailSent(string error, string message) {
		Loading.Hide();

		if (error != null) {
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
		} else {
			if (coinSent > 0L) {
				PXSave.pay(new ItemCost(InGameCurrency.coin, coinCost));
			}

			// Only the part of the server message before the first '|' is shown.
			TextEffect.Notice(TextLocalization.Language.text("mailSent") + message.Split(new char[] {'|'})[0]);
			SetActive(false);
			// Send is blocked for 120 seconds of unscaled time.
			timer = Time.unscaledTime + 120f;
		}
	}
}
