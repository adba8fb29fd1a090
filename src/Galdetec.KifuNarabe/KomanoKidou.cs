/*
 * Builds lists of candidate squares relative to a given square, one static method per direction
 * letter and piece-name suffix. Each method passes fixed (x, y) step pairs to itaru.Offset along
 * with sengo, and adds every result to a new list without filtering it. When sengo equals
 * Sengo.GOTE, one set of signs is used. Any other sengo value takes the else branch, whose pairs
 * are the exact negation of the GOTE pairs. The Hisya and Kaku methods return eight entries
 * ordered nearest first, and the Oh and Kei methods return one.
 */
using System.Collections.Generic;

namespace Galdetec.KifuNarabe
{
	/// <summary>
	/// Holds only static methods and no state, so calls need no instance and may come in any order;
	/// every call returns a fresh list that the caller owns.
	/// </summary>
	public abstract class KomanoKidou
	{
		/// <summary>
		/// Offsets (0, 1) through (0, 8) for GOTE and (0, -1) through (0, -8) otherwise; the C, E
		/// and G variants below rotate this axis to (+x), (-y) and (-x) under the same sign flip.
		/// </summary>
		public static List<Process> SrcA_Hisya(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				// Exactly eight iterations, so the list always holds eight Offset results even
				// when some of them would lie far from itaru.
				for (int i = 0; i < 8; i++)
				{
					// Step i + 1 makes distances run 1 to 8, never 0, so itaru itself is not
					// included.
					list.Add(itaru.Offset(sengo, 0, i + 1));
				}
			}
			else
			{
				// The non-GOTE branch repeats the loop with negated components; swapping which
				// branch is GOTE would turn every direction around.
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, 0, -(j + 1)));
				}
			}
			return list;
		}

		public static List<Process> SrcC_Hisya(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, i + 1, 0));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, -(j + 1), 0));
				}
			}
			return list;
		}

		public static List<Process> SrcE_Hisya(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, 0, -(i + 1)));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, 0, j + 1));
				}
			}
			return list;
		}

		public static List<Process> SrcG_Hisya(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, -(i + 1), 0));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, j + 1, 0));
				}
			}
			return list;
		}

		/// <summary>
		/// Diagonal sweep in which both components grow together: GOTE gets (1,1), (2,2) … (8,8),
		/// and any other sengo gets (-1,-1) … (-8,-8).
		/// </summary>
		public static List<Process> SrcB_Kaku(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, i + 1, i + 1));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, -(j + 1), -(j + 1)));
				}
			}
			return list;
		}

		/// <summary>
		/// D, F and H use the other diagonal sign pairs: (+x,-y), (-x,-y) and (-x,+y) for GOTE,
		/// each negated otherwise.
		/// </summary>
		public static List<Process> SrcD_Kaku(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, i + 1, -(i + 1)));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, -(j + 1), j + 1));
				}
			}
			return list;
		}

		public static List<Process> SrcF_Kaku(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, -(i + 1), -(i + 1)));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, j + 1, j + 1));
				}
			}
			return list;
		}

		public static List<Process> SrcH_Kaku(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				for (int i = 0; i < 8; i++)
				{
					list.Add(itaru.Offset(sengo, -(i + 1), i + 1));
				}
			}
			else
			{
				for (int j = 0; j < 8; j++)
				{
					list.Add(itaru.Offset(sengo, j + 1, -(j + 1)));
				}
			}
			return list;
		}

		/// <summary>
		/// The Oh methods mirror the Hisya and Kaku direction letters A to H but take a single step
		/// of distance 1, so each returns a one-element list.
		/// </summary>
		public static List<Process> SrcA_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, 0, 1));
			}
			else
			{
				list.Add(itaru.Offset(sengo, 0, -1));
			}
			return list;
		}

		public static List<Process> SrcB_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, 1, 1));
			}
			else
			{
				list.Add(itaru.Offset(sengo, -1, -1));
			}
			return list;
		}

		public static List<Process> SrcC_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, 1, 0));
			}
			else
			{
				list.Add(itaru.Offset(sengo, -1, 0));
			}
			return list;
		}

		public static List<Process> SrcD_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, 1, -1));
			}
			else
			{
				list.Add(itaru.Offset(sengo, -1, 1));
			}
			return list;
		}

		public static List<Process> SrcE_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, 0, -1));
			}
			else
			{
				list.Add(itaru.Offset(sengo, 0, 1));
			}
			return list;
		}

		public static List<Process> SrcF_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, -1, -1));
			}
			else
			{
				list.Add(itaru.Offset(sengo, 1, 1));
			}
			return list;
		}

		public static List<Process> SrcG_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, -1, 0));
			}
			else
			{
				list.Add(itaru.Offset(sengo, 1, 0));
			}
			return list;
		}

		public static List<Process> SrcH_Oh(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, -1, 1));
			}
			else
			{
				list.Add(itaru.Offset(sengo, 1, -1));
			}
			return list;
		}

		/// <summary>
		/// Single offset of one column and two rows: (1, -2) for GOTE and (-1, 2) otherwise;
		/// SrcJ_Kei uses the opposite column sign.
		/// </summary>
		public static List<Process> SrcI_Kei(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, 1, -2));
			}
			else
			{
				list.Add(itaru.Offset(sengo, -1, 2));
			}
			return list;
		}

		public static List<Process> SrcJ_Kei(Sengo sengo, Process itaru)
		{
			List<Process> list = new List<Process>();
			if (Sengo.GOTE == sengo)
			{
				list.Add(itaru.Offset(sengo, -1, -2));
			}
			else
			{
				list.Add(itaru.Offset(sengo, 1, 2));
			}
			// Like every method here, the list holds the raw Offset output, so any range or
			// occupancy check is left to the caller or to Offset.
			return list;
		}
	}
}
