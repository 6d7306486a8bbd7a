using Xunit;

namespace BibleQuizTests {

	public class RaceStartTests {

		[Fact]
		public void TheFirstQuestionOfTheDataFileShowsOnTheFourButtonsAfterTheCountdown () {
			Game.Start ("Play");
			Game.Do ("wait 20");
			string[] question = Game.Manager.pitanje;
			Assert.Equal (question [2], Game.Text ("Main Camera/Odgovor/Odgovor " + Game.RightAnswer () + "/odgovor/pitanje"));
		}
	}
}
