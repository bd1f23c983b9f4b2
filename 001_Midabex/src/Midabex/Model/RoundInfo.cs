/*
 * Tallies a round's finished challenges: success and failure counts per happening policy in
 * ChallengeInfos, plus the names of succeeded and failed happenings in order. SimulationModel
 * reads these for scoring and save data.
 */
using System;
using System.Collections.Generic;
using Midabex.Happenings;

namespace Midabex.Model {
   
    [Serializable]
    public class RoundInfo {

		public RoundInfo(){

			// One ChallengeInfo per EnmHappeningPolicy member, indexed by the policy cast to int,
			// so every policy value must fall in 0..length-1.
			int length =  Enum.GetValues( typeof(GameHappeningDescription.EnmHappeningPolicy)).Length;
			ChallengeInfos = new ChallengeInfo[length];
			  
			for(int i=0; i<length; i++){
				ChallengeInfos[i] = new ChallengeInfo(); 
			}

			_happeningFailure = new LinkedList<string>();
			_happeningSuccess = new LinkedList<string>();
		}

		// Number of events relative to possible challenges
		public class ChallengeInfo {
			public int Success;
			public int Failure;
			public int Total { get { return Success + Failure; } }
		}

		private LinkedList<string> _happeningSuccess;
		private LinkedList<string> _happeningFailure;


		public ChallengeInfo[] ChallengeInfos;

		public void AddSuccess(GameHappeningDescription suceso){
		
			GameHappeningDescription.EnmHappeningPolicy idx = suceso.HappeningPolicy;
			ChallengeInfos[(int)idx].Success++;
			_happeningSuccess.AddLast(suceso.name);
		}


		private void AddFailure(RetoExecution reto){

			GameHappeningDescription.EnmHappeningPolicy idx = reto.Description.HappeningPolicy;
			ChallengeInfos[(int)idx].Failure++;
			_happeningFailure.AddLast(reto.HappeningName);
		}

		/// <summary>
		/// Only the Success state counts as a success; every other finish state is recorded as a
		/// failure.
		/// </summary>
		public void Add(RetoExecution reto){

		    // Obtenemos politica y anotamos realizado. Number of events relative to possible challenges
			if(reto.State == RetoExecution.EnmFinishType.Success)
                AddSuccess(reto.Description);
			else
				AddFailure(reto); 
		}



		/// <summary>
		/// Counts the recorded names, so it includes calls through Add and direct AddSuccess calls
		/// alike.
		/// </summary>
		public int GetChallengeSuccess(){
			
			return _happeningSuccess.Count;
		}


		public int GetChallengeFailure(){
			
			return _happeningFailure.Count;
		}
		
		public IEnumerable<string> GetHappeningSuccess()
		{
			// Hands out the internal list itself rather than a copy.
			return _happeningSuccess;
		}

		public IEnumerable<string> GetHappeningFailure()
		{
			return _happeningFailure;
		}



    }
}
