/*
 * Hands out group ids from a pool of 0 to 5, which ResetIds must fill before any withdrawal.
 * Widthdrawal without an argument takes the smallest free id, and the other overload claims a
 * given one. Deposit returns an id to the pool and fails if that id is already free.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Util.Precondition;

namespace Rummy.GameTable.Interface.PlayingCard
{
	public class GroupIdManager
	{
		private const byte COUNT_MAX_GROUP = 6;

		private readonly List<byte> bank = new List<byte>();
		
		public GroupIdManager ()
		{
			
		}

		public void ResetIds ()
		{
			Toolbox.Util.Debug.Log("Reset group ids", Toolbox.Util.Debug.Tag.NONE);
			
			bank.Clear ();

			for (byte i = 0; i < COUNT_MAX_GROUP; i++) {
				bank.Add (i);
			}
		}

		/// <summary>
		/// Fails the precondition when the id is already taken or lies outside the pool.
		/// </summary>
		public byte Widthdrawal (byte groupId)
		{
			Toolbox.Util.Debug.Log("Widthdrawal specific groupId: " + groupId, Toolbox.Util.Debug.Tag.NONE);

			Preconditions.CheckArgument (bank.Contains (groupId), "Group id " + groupId + " does not exist");
			bank.Remove (groupId);

			return groupId;
		}

		public byte Widthdrawal ()
		{
			Toolbox.Util.Debug.Log("Widthdrawal groupId: " + bank[0], Toolbox.Util.Debug.Tag.NONE);

			Preconditions.CheckArgument (bank.Count != 0, "There are no Ids left");
			// Deposit inserts at the front, so sorting first makes the lowest free id win; with 4,
			// 1 and 3 free, this returns 1.
			bank.Sort();
			byte groupId = bank[0];
			bank.Remove (groupId);

			return groupId;
		}

		public byte Deposit (byte groupId)
		{
			Toolbox.Util.Debug.Log("Deposit groupId: " + groupId, Toolbox.Util.Debug.Tag.NONE);

			Preconditions.CheckArgument(!bank.Contains(groupId), "Group id already exist");
			bank.Insert (0, groupId);
			return groupId;
		}

		public bool HasIdLeft ()
		{
			return (bank.Count != 0);
		}
	}

}
