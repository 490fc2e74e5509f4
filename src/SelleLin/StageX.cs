/*
 * Serial stage driver whose behaviour depends on StageModel. Init opens the inherited Com link at
 * a baud rate chosen by model and sends two setup commands for NEAT. HomeX sends a model-specific
 * home command and waits for the expected reply, showing a message box when the stage does not
 * answer.
 */
using System;
using System.Windows.Forms;

namespace SelleLin
{
	public abstract class StageX : Stage
	{
		public StageModelEnum StageModel = StageModelEnum.NEAT;
		public enum StageModelEnum { Unknown, Auto, NEAT, AIR, NEWPORT };
		
		public override string StageType()
		{
			return "unknown";
		}

		public override bool Init(ComConnectV1 comCon)
		{
			// Every model except one opens at 9600 baud; that one uses 57600.
			if(StageModel != StageModelEnum.NEWPORT)
				Com.Open(9600);
			else
				Com.Open(57600);

			if(StageModel == StageModelEnum.NEAT)
			{
				// The replies are not checked, so Init returns true either way.
				Com.SendExpect("MED\r", "*", 1);
				Com.SendExpect("MFD\r", "*", 1);
			}

			if(StageModel == StageModelEnum.NEWPORT)
			{
			}

			return true;
		}

		public override bool HomeX()
		{
			bool ok = false;
			int homeTime_ms = 1;
			double distMils = ReadMils();

			if(StageModel == StageModelEnum.AIR)
			{
				// The cast truncates before multiplying; 1000.9 mils gives 1000 × 7 + 2000 = 9000
				// ms.
				homeTime_ms = ((int)distMils * 7) + 2000;
				Com.Write("STOP\r");
				ok = Com.SendExpect("MA 0 5 1\r", "!", homeTime_ms).OK;
				if(!ok)
					MessageBox.Show("stage did not respond");
			}

			if(StageModel == StageModelEnum.NEAT)
			{
				homeTime_ms = 4000;
				ok = Com.SendExpect("MH+\r", "*", homeTime_ms).OK;
				if(!ok)
					MessageBox.Show("stage did not respond-1");

				if(ok)
				{
					DateTime tStart = DateTime.Now;
					ok = false;
					// Polls the status command until it answers "F" or 4000 ms have passed since
					// homing began.
					while(!ok)
					{
						ok = Com.SendExpect("RS\r", "F", 1000).OK;
						
						if(ok)
						{
							break;
						}
						if((DateTime.Now - tStart).TotalMilliseconds > homeTime_ms)
						{
							break;
						}
					}
					if(!ok)
						MessageBox.Show("stage did not respond-2");
				}
			}
			// Models other than AIR and NEAT send nothing and return false.
			return ok;
		}
	}
}
