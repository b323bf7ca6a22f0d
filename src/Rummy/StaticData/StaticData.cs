/*
 * Plain data classes for the game's static configuration: the level table, the avatars and the
 * private-table templates, grouped under StaticData. LevelUpData answers level queries from its
 * Temp dictionary, keyed by level number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Rummy.StaticData
{
    #region LvlUp
    public class LevelInfo
    {
        public int Level;
        public long Exp;
        public string Name;
        public int ChipsBonus;
    };
    
    public class LevelUpData
    {
        public int MaxLevel;
        /// <summary>
        /// Keyed by level number, and filled by the loader, where a repeated level replaces the
        /// earlier entry.
        /// </summary>
        public Dictionary<int, LevelInfo> Temp = new Dictionary<int, LevelInfo>();
        
        public class InvalidLevelException : Exception
        {
            public InvalidLevelException()
            {
            }
        };
        
        /// <summary>
        /// A level above MaxLevel throws InvalidCastException. A lower level that is not in Temp
        /// makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public string GetLevelRank(int level){
            if(level > this.MaxLevel)
            {
                throw new InvalidCastException();
            }
            
            return Temp[level].Name;
        }
        
        /// <summary>
        /// Returns the exp of the following level. With MaxLevel 10, level 9 gives Temp[10].Exp,
        /// level 10 gives 0 and level 11 throws InvalidLevelException.
        /// </summary>
        public long GetNextLevelExp(int level)
        {
            long exp = 0;
            if(level < this.MaxLevel)
            {
                exp = Temp[level+1].Exp;
            }
            else if(level > MaxLevel)
            {
                throw new InvalidLevelException ();
            }
                
            return exp;
        }
    };
    #endregion
    
    
    #region Avatar
    public class Avatar
    {
        public int Id;
        public Gender Gender;
        public String Name;
    };
    
    public class AvatarData
    {
        public List<Avatar> Avatars = new List<Avatar>();
    }
    #endregion
    
    
    #region Table
    public class TableTemplate
    {
        public int Id;
        public int LowerTierId;
        public int HigherTierId;
        public int MaxUser;
        public Boolean Enabled;
        public int PointRummyValue;
        public float RakePercentage;

        public long TurnTime;
        public long GameResultTime;
        public long DeclarationPhaseTime;
        public long GameStartTime;

        public GameType GameType;
        public GameVariant GameVariant;
    }
    
    // Table Tempalates
    public class TableData
    {
        /// <summary>
        /// Keyed by each template's Id.
        /// </summary>
        public Dictionary<int, TableTemplate> PrivateTables = new Dictionary<int, TableTemplate>();
    }
    #endregion
    
    
    #region Static Data
    public class StaticDataBase
    {
        /// <summary>
        /// The loader sets this to null when the XML has no lvl_up_data section.
        /// </summary>
        public LevelUpData LvlUpData = new LevelUpData();
    }
    
    
    public class StaticData :StaticDataBase
    {
        // Game Tables.
        public TableData TableData = new TableData();
        public AvatarData AvatarData = new AvatarData();
    }
    #endregion
}
