/*
 * Checks message lookup by id and language switching: the event raised on a change, and the
 * refresh of sprite texts that a listener can stop by setting spriteTextUpdated.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class LocalizationTests : GameTest {
		/// <summary>
		/// Switches back to English before the shared teardown, so a language chosen here is not
		/// left set.
		/// </summary>
		public override void Dispose() {
			Localization.Instance.ChangeLanguage(Localization.LanguageID.English);
			base.Dispose();
		}

		[Fact]
		public void MessagesAreServedByIdAndAnUnknownIdIsEmpty() {
			Localization.Instance.ChangeLanguage(Localization.LanguageID.English);
			Assert.Equal("Total Score: ", Localization.current["TOTAL_SCORE"]);
			Assert.Equal("", Localization.current["NO_SUCH_MESSAGE"]);
		}

		[Fact]
		public void ChangingLanguageTellsItsListenersAndRefreshesEveryTextUnlessOneDid() {
			Ui.Menu();
			Run("tap ChapterSelect");
			SpriteText shown = Find("Chapter0Score").GetComponent<SpriteText>();
			SpriteText hidden = Find("BTWiFiNotification").GetComponent<SpriteText>();
			List<Language> told = new List<Language>();
			Localization.LanguaugeChangedEventHandler listener = args => told.Add(args.current);
			Localization.LanguaugeChangedEventHandler selfUpdating = args => args.spriteTextUpdated = true;
			Localization.Instance.LanguageChanged += listener;
			try {
				// Both texts are nulled so that the change must refresh them; the hidden
				// notification is refreshed too, here to an empty string.
				shown.text = hidden.text = null;
				Localization.Instance.ChangeLanguage(Localization.LanguageID.German);
				Assert.Equal(new[] { Localization.Instance.languages[Localization.LanguageID.German] }, told);
				Assert.Equal("", shown.text);
				Assert.Equal("", hidden.text);
				Assert.Equal("Total Score: ", Localization.current["TOTAL_SCORE"]);
				Localization.Instance.LanguageChanged += selfUpdating;
				// With a listener reporting spriteTextUpdated, the change leaves the nulled text
				// as it is.
				shown.text = null;
				Localization.Instance.ChangeLanguage(Localization.LanguageID.Polish);
				Assert.Null(shown.text);
			} finally {
				// Removed even when an assert fails, as Localization.Instance is shared.
				Localization.Instance.LanguageChanged -= listener;
				Localization.Instance.LanguageChanged -= selfUpdating;
			}
		}
	}
}
