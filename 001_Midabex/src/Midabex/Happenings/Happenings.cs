/*
 * Defines scheduled game happenings and tracks which of them may be offered to the player. Each
 * GameHappeningDescription carries preconditions, and those naming an earlier happening become
 * edges in GameHappeningGraph, which checks with a topological pass that the dependencies form no
 * cycle. GameHappeningGraphTracker copies the graph's in-degrees and queues happenings whose
 * prerequisites are all met, sorted by NotBefore date. As the game date advances, it moves them
 * into an open set and drops them once their NotAfter passes. Callers mark an open happening as
 * selected, then report success or failure, which releases only the successors linked by the
 * matching kind of edge.
 */
using System;
using System.Collections.Generic;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Midabex.Happenings
{
	/// <summary>
	/// Datos de objetivo a conseguir en un reto.
	/// </summary>
	[System.Serializable]
	public class GameChallengueGoal
	{
		[System.Serializable]
		public enum GoalType
		{
			PagarPuntosPoder
			,ConseguirFieles
			,LlenarHucha
		}
		public GoalType Objetivo;
		public int PuntosAConseguir;
		public int ExpCorrectorPorPoblacion = -6;
		public float MantisaCorrectorPorPoblacion;
		public ReinoYPorcentaje FielesAConseguir;
	}
	
	/// <summary>
	/// Suceso planificado en el tiempo desde la base de datos
	/// </summary>
	public class GameHappeningDescription : ScriptableObject
	{
		[Tooltip("Nombre del suceso")]
		public LocalizedString HappeningName;
		[Tooltip("Tipo de suceso; afecta a la información a rellenar")]
		public GameHappeningType HappeningType;
		[Tooltip("Indica si el despacho es un mensaje y debe mostrarse inmediatamente al jugador en el momento de recibirlo")]
		public Boolean EsMensaje = false;
		public LocalizedString Description;
		
		[Tooltip("Política a la que se asocia el suceso")]
		public EnmHappeningPolicy HappeningPolicy;
		[Tooltip("Imagen mostrada al usuario al dispararse el suceso (si no se indica, se utiliza uno de acuerdo a la política a la que afecta).")]
		public Sprite Icon;
		[Tooltip("Imagen mostrada al usuario en la descripción del suceso (si no se indica, se utiliza uno de acuerdo a la política a la que afecta).")]
		public Sprite DescriptionIcon;

		[Tooltip("El suceso no podrá ocurrir antes de esa fecha")]
		public DateConfiguration NotBefore = new DateConfiguration(1,MonthName.Enero,1517);
		public DateConfiguration NotAfter = new DateConfiguration(31,MonthName.Diciembre,1558);
		
		[Tooltip("El suceso no podrá ser utilizado si el estado de activación del juego está por detrás.")]
		public GameMilestone AvailableSince;
		
		public GameHappeningResultList SuccessList = new GameHappeningResultList();
		public GameHappeningResultList FailureList = new GameHappeningResultList();
		public GameHappeningPreconditionList Preconds;
		
		public SimulationModel.TerritoryNames LaunchedIn;
		
		[Serializable]
		public class RangoFieles
		{
			/// <summary>
			/// Unity's Range attribute limits these to a 0–1 slider in the inspector; it does not
			/// check values assigned from code.
			/// </summary>
			[Range(0.0f,1.0f)] public float MinFieles = 0.0f;
			[Range(0.0f,1.0f)] public float MaxFieles = 1.0f;
		}
		public RangoFieles RangoDeFieles;
		
		public GameHappeningDuration Duration;
		
		public GameChallengueGoal Objetivo;
		
		/// <summary>
		/// HideInInspector keeps this public flag out of the inspector while Unity still serializes
		/// it.
		/// </summary>
		[HideInInspector] public Boolean IsWar = false;

		public enum EnmHappeningPolicy
		{
			Cultura,
			Comercio,
			Gobierno,
			Batalla,
			Otros
		}
	}

	[Serializable]
	public class GameHappeningDuration
	{
		public Int32 Duration;
		public Boolean DurationGivenInDays = true;

		public GameHappeningDuration(Int32 duration, Boolean durationGivenInDays = true)
		{
			this.Duration = duration;
			this.DurationGivenInDays = durationGivenInDays;
		}

		/// <summary>
		/// Converts a duration given in seconds to in-game days by scaling with the game's span of
		/// days over its length in seconds. Example: a 3650-day span over 3600 seconds turns 36
		/// seconds into 3650*36/3600 = 36.5, truncated to 36. Returns 0 when no TimeManagement is
		/// passed.
		/// </summary>
		public Int32 GetDurationInDays(TimeManagement timeManagement)
		{
			if (DurationGivenInDays)
				return Duration;
			if (timeManagement == null)
				return 0;
			double gameDays = (timeManagement.EndingDate.Subtract(timeManagement.StartingDate)).TotalDays;
			return (int)(gameDays * this.Duration / timeManagement.DurationInSeconds);
		}
		
		/// <summary>
		/// Inverse of GetDurationInDays: with the same 3650-day span over 3600 seconds, 365 days
		/// become 365*3600/3650 = 360 seconds. The int cast truncates, and without a TimeManagement
		/// the result is 0.
		/// </summary>
		public Int32 GetDurationInSeconds(TimeManagement timeManagement)
		{
			if (!DurationGivenInDays)
				return Duration;
			if (timeManagement == null)
				return 0;
			double gameDays = (timeManagement.EndingDate.Subtract(timeManagement.StartingDate)).TotalDays;
			return (int)(this.Duration * timeManagement.DurationInSeconds / gameDays);
		}
	}

	public static class GameHappeningExtension
	{
		/// <summary>
		/// True only when both sides name the same Comercio, Cultura or Gobierno tree; Batalla and
		/// Otros never match any tree.
		/// </summary>
		public static bool EqualsTo(this GameHappeningDescription.EnmHappeningPolicy happeningPolicy, Model.Policies.EnmPolicyTree policyTree)
		{
			return happeningPolicy == GameHappeningDescription.EnmHappeningPolicy.Comercio && policyTree == Model.Policies.EnmPolicyTree.Comercio
				|| happeningPolicy == GameHappeningDescription.EnmHappeningPolicy.Cultura && policyTree == Model.Policies.EnmPolicyTree.Cultura
				|| happeningPolicy == GameHappeningDescription.EnmHappeningPolicy.Gobierno && policyTree == Model.Policies.EnmPolicyTree.Gobierno;
		}
		
		/// <summary>
		/// Batalla and Otros have no policy tree, so they map to null.
		/// </summary>
		public static Model.Policies.EnmPolicyTree? ToEnmPolicyTree(this GameHappeningDescription.EnmHappeningPolicy happeningPolicy)
		{
			switch (happeningPolicy){
				case GameHappeningDescription.EnmHappeningPolicy.Comercio :
					return Model.Policies.EnmPolicyTree.Comercio;
				case GameHappeningDescription.EnmHappeningPolicy.Cultura :
					return Model.Policies.EnmPolicyTree.Cultura;
				case GameHappeningDescription.EnmHappeningPolicy.Gobierno :
					return Model.Policies.EnmPolicyTree.Gobierno;
				default :
					return null;
			}
		}
	}
	
	public class GameHappeningGraph
	{
		/// <summary>
		/// Maps each description to its vertex index; indices follow insertion order and address
		/// vinfo, adj and inDegree in parallel.
		/// </summary>
		public Dictionary<GameHappeningDescription,int> vid;
		public List<GameHappeningDescription> vinfo;
		private List<List<Edge> > adj;
		/// <summary>
		/// Number of happening-order preconditions per vertex; the graph only increments it, and
		/// the tracker copies it to count down.
		/// </summary>
		public List<int> inDegree;
		private Util.ILogger logger;

		public GameHappeningGraph(GameHappeningList sucesos)
		{
			// Correct is set before building because a cycle found during build clears it.
			Correct = true;
			build(sucesos);
 		}
		
		public GameHappeningGraph(GameHappeningList sucesos, Util.ILogger logger)
		{
			this.logger = logger;
			Correct = true;
			build(sucesos);
		}

		public IEnumerable<GameHappeningDescription> AllVertices()
		{
			return vinfo;
		}
		
		/// <summary>
		/// Successors whose precondition asks for this happening to have succeeded;
		/// FailureAdjacents yields the remaining edges.
		/// </summary>
		public IEnumerable<int> SuccessAdjacents(int u)
		{
			foreach (Edge v in adj[u])
			{
				if(v.successEdge)
					yield return v.vdest;
			}
		}
		
		public IEnumerable<int> FailureAdjacents(int u)
		{
			foreach(Edge v in adj[u])
			{
				if(!v.successEdge)
					yield return v.vdest;
			}
		}
		
		public int NumVertices{ 
			get{
				return vinfo.Count; 
			} 
			private set{}
		}
		
		public bool Correct{get;private set;}
		
		private bool build(GameHappeningList sucesos)
		{
			vid = new Dictionary<GameHappeningDescription, int>();
			adj = new List<List<Edge>>();
			inDegree = new List<int>();
			vinfo = new List<GameHappeningDescription>();
			return addHappenings(sucesos);
		}
		
		/// <summary>
		/// Adds a batch of vertices and their edges, then re-runs Kahn's topological sort over the
		/// whole graph, earlier batches included. Returns false and adds nothing when any item is
		/// already a vertex; a repeat inside the same batch is skipped with a warning instead. A
		/// cycle is reported by setting Correct to false, not by the return value.
		/// </summary>
		public bool addHappenings(GameHappeningList sucesos)
		{
			if(sucesos==null || sucesos.Sucesos==null)
				return true;
			// Check all vertices are different
			foreach(var v in sucesos.Sucesos)
			{
				if(v==null) continue;
				if(vid.ContainsKey(v))
				{
					return false;
				}
			}
			foreach(var v in sucesos.Sucesos)
			{
				if(v==null) continue;
				if(vid.ContainsKey(v))
				{
					Warning("Suceso " + v.name + " repetido.");
					continue;
				}else{
					int i=adj.Count;
					vid.Add(v,i);
					adj.Add(new List<Edge>());
					inDegree.Add(0);
					vinfo.Add(v);				
				}
			}
			foreach(var s in sucesos.Sucesos)
			{
				if(s==null) continue;
				// Only happening-order preconditions become edges, running from the earlier
				// happening u to s; the tracker evaluates the other precondition types.
				foreach(var prec in s.Preconds.GetHasHappeningPrec())
				{
					var u = prec.PreviousHappening;
					if(u==null || !vid.ContainsKey(u))
					{
						if(u==null)
						{
							Error("El suceso previo al actual es null");
						}else{
							Error("Precondición de " + s.name + " imposible: no está el suceso " + u.name);
						}
						continue;
					}else{
						int uid = vid[u];
						int sid = vid[s];
						inDegree[sid] += 1;
						// Any precondition returned here whose type is not HasHappenningSuccess
						// becomes a failure edge.
						adj[uid].Add(new Edge{successEdge = prec.Tipo==GameHapenningPrecondition.PrecondType.HasHappenningSuccess, dest = s, vdest = sid});
					}
				}
			}
			int nodeNumber = adj.Count;
			int numVisited = 0;
			// The sort works on a copy so inDegree keeps the full counts the tracker needs later.
			int[] cpInDegree = inDegree.ToArray();
			bool[] visited = new bool[nodeNumber];
			Queue<int> order = new Queue<int>();
			for(int i=0;i<nodeNumber;i++)
			{
				if(cpInDegree[i]==0)
				{
					order.Enqueue(i);
				}
			}
			while(order.Count > 0){
				int actual = order.Dequeue();
				numVisited += 1;
				visited[actual] = true;
				foreach(var v in adj[actual])
				{
					cpInDegree[v.vdest] -= 1;
					if(cpInDegree[v.vdest]==0)
					{
						order.Enqueue(v.vdest);
					}
					// The date check on each edge only logs a warning; it does not stop the sort
					// or change Correct.
					if(!fechasCompatibles(vinfo[actual],vinfo[v.vdest]))
						Warning("Fechas incompatibles entre " + vinfo[actual].name + " y " + vinfo[v.vdest].name);
				}
			}
			// Vertices on or behind a cycle never reach in-degree zero, so fewer are visited than
			// exist; the first such vertex is named in the error.
			if(numVisited != nodeNumber)
			{
				string badVertex = string.Empty;
				for(int i=0;i<nodeNumber;i++)
				{
					if(cpInDegree[i]!=0)
					{
						badVertex = vinfo[i].name;
						break;
					}
				}
				Error("El grafo NO es acíclico (ej. " + badVertex + ")");
				Correct = false;
				return true;
			}
			return true;
		}
		
		private struct Edge
		{
			public bool successEdge;
			public GameHappeningDescription dest;
			public int vdest;
		};
		
		/// <summary>
		/// Compatible when s1 can start and run its whole duration before s2's last allowed date.
		/// Example: s1 not before 1 March with 10 days ends 11 March, which is compatible with an
		/// s2 NotAfter of 20 March. Passing null makes durations given in seconds count as 0 days.
		/// </summary>
		private bool fechasCompatibles(GameHappeningDescription s1, GameHappeningDescription s2)
		{
			System.DateTime d1 = s1.NotBefore.GetDateTime();
			d1 = d1.AddDays(s1.Duration.GetDurationInDays(null));
			System.DateTime d2 = s2.NotAfter.GetDateTime();
			return d1<d2;
		}
		
		private void Warning(string str)
		{
			if(logger != null)
				logger.Warning(str);
		}
		
		private void Error(string str)
		{
			if(logger != null)
				logger.Error(str);
		}
	}
	
	public class GameHappeningGraphTracker
	{
		/// <summary>
		/// Remaining unmet happening-order preconditions per vertex index, copied from
		/// graph.inDegree and decremented as prerequisites end.
		/// </summary>
		protected List<int> numDependencias;
		protected GameHappeningGraph graph;
		protected DateTime currentDate;
		/// <summary>
		/// Happenings that are free of dependencies and inside their date window, and so can be
		/// offered.
		/// </summary>
		private HashSet<GameHappeningDescription> abiertos = new HashSet<GameHappeningDescription>();
		/// <summary>
		/// Removals are collected here and applied after enumerating abiertos, because a HashSet
		/// cannot change during a foreach over it.
		/// </summary>
		private HashSet<GameHappeningDescription> abiertosToBeDeleted = new HashSet<GameHappeningDescription>();
		/// <summary>
		/// Free happenings waiting for their NotBefore date, kept sorted earliest first by enqueue.
		/// </summary>
		protected List<GameHappeningDescription> sinDependencias = new List<GameHappeningDescription>();

		public GameHappeningGraphTracker(GameHappeningList sucesos, DateTime initialDate)
		{
			// Starts from an empty graph with no logger, so graph warnings and errors are dropped;
			// happenings arrive through AddHappenings.
			graph = new GameHappeningGraph(null);
			currentDate = initialDate;
			numDependencias = new List<int>();
			AddHappenings(sucesos);
		}

		/// <summary>
		/// Appends in-degrees for the new vertices only and queues those with no prerequisites
		/// whose AvailableSince is not ahead of the game's milestone. It then opens any that are
		/// already due. Once the graph has a cycle it returns false and refuses later batches.
		/// </summary>
		public bool AddHappenings(GameHappeningList sucesos)
		{
			if(!graph.Correct)
				return false;
			int previousCount = graph.NumVertices;
			// A batch rejected because an item is already present leaves the graph unchanged and
			// makes this return false.
			if(!graph.addHappenings(sucesos) && graph.Correct)
				return false;
			numDependencias.AddRange(graph.inDegree.GetRange(previousCount,graph.NumVertices-previousCount));
			for(int k=previousCount;k<numDependencias.Count;k++)
			{
				if(numDependencias[k]>0) continue;
				GameHappeningDescription s = graph.vinfo[k];
				if(s.AvailableSince > GameMgr.Instance.Milestone)
				{
					continue;
				}
				enqueue(s);
			}
			advance(0);
			return graph.Correct;
		}
		
		private static System.Comparison<GameHappeningDescription> li;
		
		/// <summary>
		/// Moves the date forward, closes open happenings whose NotAfter has passed, then opens
		/// queued ones from the front while their NotBefore has been reached. Example: with the
		/// date at 10 May and a queue of 1 May and 20 May, only the first opens and the loop stops.
		/// advance(0) just re-checks both windows.
		/// </summary>
		public void advance(int days)
		{
			currentDate = currentDate.AddDays(days);
			foreach(GameHappeningDescription g in abiertos)
			{
				if (g.NotAfter.GetDateTime() < currentDate)
				{
					abiertosToBeDeleted.Add(g);
				}
			}
			foreach (var g in abiertosToBeDeleted) {
				abiertos.Remove(g);
			}
			abiertosToBeDeleted.Clear();
			while(hasFreeEvents() && (first().NotBefore.GetDateTime() <= currentDate))
			{
				abiertos.Add(first());
				popFirst();
			}
		}
		
		/// <summary>
		/// Removal is deferred so this can be called while SelectableHappenings is being
		/// enumerated.
		/// </summary>
		public void SelectedForExecution(GameHappeningDescription suceso)
		{
			abiertosToBeDeleted.Add(suceso);
		}
		
		/// <summary>
		/// Releases only success edges. A successor whose count reaches zero is queued unless its
		/// AvailableSince, cast to int, is above 1000. Throws KeyNotFoundException if the happening
		/// was never added.
		/// </summary>
		public void ExecutionEndedWithSuccess(GameHappeningDescription suceso)
		{
			sinDependencias.Remove(suceso);
			abiertos.Remove(suceso);
			int happeningID = graph.vid[suceso];
			foreach(int id in graph.SuccessAdjacents(happeningID))
			{
				numDependencias[id]--;
				if(numDependencias[id]==0)
				{
					if((int)graph.vinfo[id].AvailableSince > 1000)
					{
						continue;
					}
					enqueue(graph.vinfo[id]);
				}
			}
			advance(0);
		}
		
		/// <summary>
		/// Mirror of ExecutionEndedWithSuccess over failure edges.
		/// </summary>
		public void ExecutionEndedWithFailure(GameHappeningDescription suceso)
		{
			sinDependencias.Remove(suceso);
			abiertos.Remove(suceso);
			int happeningID = graph.vid[suceso];
			foreach(int id in graph.FailureAdjacents(happeningID))
			{
				numDependencias[id]--;
				if(numDependencias[id]==0)
				{
					if((int)graph.vinfo[id].AvailableSince > 1000)
					{
						continue;
					}
					enqueue(graph.vinfo[id]);
				}
			}
			advance(0);
		}

		/// <summary>
		/// Lazily yields open happenings that are not marked for removal and whose remaining
		/// preconditions hold. The deferred removals run only once the caller enumerates past the
		/// last item.
		/// </summary>
		public IEnumerable<GameHappeningDescription> SelectableHappenings(SimulationModel simulation)
		{
			foreach(GameHappeningDescription d in abiertos)
			{
				if (abiertosToBeDeleted.Contains(d))
					continue;
				// Evaluate preconditions
				if(EvaluatePreconditions(d, simulation))
					yield return d;
			}
			foreach (var g in abiertosToBeDeleted) {
				abiertos.Remove(g);
			}
			abiertosToBeDeleted.Clear();
		}
		
		/// <summary>
		/// Order preconditions are enforced by the graph, so only the other kinds are checked here,
		/// followed by RetoExecution.CouldBeExecuted.
		/// </summary>
		private bool EvaluatePreconditions(GameHappeningDescription happening, SimulationModel simulation)
		{
			GameHappeningPreconditionList list = happening.Preconds;
			foreach(var prec in list.GetNotHasHappeningPrec())
			{
				if(!GameHappeningPreconditionHelper.EvaluatePrecondition(prec, simulation))
					return false;
			}
			if (!RetoExecution.CouldBeExecuted(happening, simulation))
				return false;
			return true;
		}
		
		/// <summary>
		/// Re-sorts the whole list by NotBefore on each insert so first() is always the earliest;
		/// advance relies on that order to stop at the first happening not yet due.
		/// </summary>
		private void enqueue(GameHappeningDescription e)
		{
			sinDependencias.Add(e);
			sinDependencias.Sort((a,b)=>a.NotBefore.GetDateTime().CompareTo(b.NotBefore.GetDateTime()));
		}

		private GameHappeningDescription first()
		{
			if(sinDependencias.Count>0)
			{
				return sinDependencias[0];
			}
			return null;
		}

		private void popFirst()
		{
			if(sinDependencias.Count>0)
			{
				sinDependencias.RemoveAt(0);
			}
		}

		private bool hasFreeEvents()
		{
			return sinDependencias.Count>0;
		}

		public IEnumerable<GameHappeningDescription> GetAllHappenings()
		{
			return graph.vinfo;
		}
	}

	[Serializable]
	public class GameHappeningList
	{
		public List<GameHappeningDescription> Sucesos = new List<GameHappeningDescription>();
	}
	
	[Serializable]
	public class GameHapenningPrecondition
	{
		public enum PrecondType
		{
			 HasHappenningSuccess
			,HasHappeningFailure
			,HasTerritories
			,DoesNotHaveTerritories
			,MinPercFidelity 
			,MaxPercFidelity
			,HasPolicy
		}
		public PrecondType Tipo;
		public GameHappeningDescription PreviousHappening;
		public SimulationModel.TerritorySet Territories;
		public ReinoYPorcentaje NumFieles;
		public Model.Policies.EnmPolicyTree Tree;
		public Model.Policies.EnmPolicySubtree Subtree;

		public int Id;
	}
}
