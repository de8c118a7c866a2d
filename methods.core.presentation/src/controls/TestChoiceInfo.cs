/*
 * Holds the data for one test question: numbering values, a reaction time and related scale names
 * fixed at construction, plus a question text or image, choice arrays and a tooltip that callers
 * set afterwards.
 */
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	public class TestChoiceInfo
	{
		public readonly int missionNumber;
		public readonly int missionNumberReal;
		public readonly int questionNumber;
		public readonly int questionNumberReal;
		public readonly int tunnelQuestionNumber;
		public readonly int tunnelQuestionNumberReal;
		public readonly float timeReaction;
		public readonly string[] scaleNames;

		public string sQstn=null;
		public Image imgQstn=null;

		public string[] arStrChoices;
		public Image[] arImgChoices;

		public string sToolTip="";

		public TestChoiceInfo(int missnNum, int missnNumReal, int qstnNum, int qstnNumReal,  
				int tunnelQstnNum, int tunnelQstnNumReal, float time, string[] relatedScaleNames)
		{
			this.missionNumber=missnNum;
			this.missionNumberReal=missnNumReal;
			this.questionNumber=qstnNum;
			this.questionNumberReal=qstnNumReal;
			this.tunnelQuestionNumber=tunnelQstnNum;
			this.tunnelQuestionNumberReal=tunnelQstnNumReal;
			this.timeReaction=time;

			// Only the array reference is stored, so later changes the caller makes to that array
			// are seen here; null is accepted as is.
			this.scaleNames=relatedScaleNames;
		}
	}
}
