/*
 * Loads static_data from Resources as XML text and fills a StaticData object, then hands it to the
 * optional callback. Level-up, table and avatar sections are each parsed only if present. A
 * missing section sets its field to null, not to an empty object, so readers must check for null.
 * Nested parsers enter and leave elements through Start and End pairs, and they use List to visit
 * each repeated child element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Rummy.StaticData
{
    public class StaticDataLoader
    {
        private readonly Action<StaticData> StaticDataLoadCallback;

        /// <summary>
        /// Filled in place by Initialize, so it is complete only after Initialize returns.
        /// </summary>
        public StaticData DATA = new StaticData();


        public StaticDataLoader(Action<StaticData> callback = null)
        {
            this.StaticDataLoadCallback = callback;
        }

        public void Initialize()
        {
            // The path is relative to a Resources folder, with no extension. If the asset is
            // missing or is not a TextAsset, this is null and reading .text throws.
            TextAsset adressTextAsset = Resources.Load("static_data/static_data") as TextAsset;

            XMLInStream inStream = new XMLInStream(adressTextAsset.text);

            parseStaticData(inStream, DATA);

            // The callback runs at once on the same thread, and only if one was passed to the
            // constructor.
            if (StaticDataLoadCallback != null)
            {
                StaticDataLoadCallback(DATA);
            }   
        }
        
        private void parseStaticData(XMLInStream stream, StaticData data)
        {
            parseStaticDataBase(stream, data);

            if (stream.Has("table_data"))
            {
                stream.Start("table_data");
                
                this.parseTableData(stream, data.TableData);
                
                stream.End();
            }
            else
            {
                // The default instance is replaced with null, marking the section as absent.
                data.TableData = null;
            }

            if (stream.Has("avatar_data"))
            {
                stream.Start("avatar_data");

                this.parseAvatarData(stream, data.AvatarData);

                stream.End();
            }
            else
            {
                data.AvatarData = null;
            }
        }

        private void parseStaticDataBase(XMLInStream stream, StaticDataBase data)
        {
            if(stream.Has("lvl_up_data"))
            {
                stream.Start("lvl_up_data");
                
                this.parseLevelUpData (stream, data.LvlUpData);
                
                stream.End();
            }
            else
            {
                data.LvlUpData = null;
            }
        }
        
        private void parseTableData(XMLInStream stream, TableData data)
        {
            // Unlike the section checks, private_tables is entered without a Has check.
            stream.Start("private_tables");
            
            stream.List("table",
                (XMLInStream inStream) => {
                    TableTemplate template = new TableTemplate();

                    this.parseTableTemplate(inStream, template);
                    
                    // Keyed by Id, so a repeated id overwrites the earlier template.
                    data.PrivateTables[template.Id] = template;
                }
            );

            stream.End();
        }
        
        private void parseAvatarData(XMLInStream stream, AvatarData data)
        {
            stream.Start ("avatars");

            stream.List ("avatar",
                (XMLInStream inStream) => {

                    Avatar avatar = new Avatar();
                    // Added before its attributes are parsed, and list order follows the XML
                    // order.
                    data.Avatars.Add(avatar);

                    parseAvatar(inStream, avatar);
                }
            );

            stream.End ();
        }

        private void parseLevelUpData(XMLInStream stream, LevelUpData data)
        {
            stream.List("lvl_info",
            	(XMLInStream inStream) => {
                    LevelInfo levelInfo = new LevelInfo ();

                    this.parseLevelInfo(inStream, levelInfo);
                    
                    // Keyed by level number, so if a level repeats, the last entry wins.
                    data.Temp[levelInfo.Level] = levelInfo;
                }
            );

            // max_level is read after the list, from the element the caller entered.
            stream.Attribute("max_level", out data.MaxLevel);
        }

        private void parseTableTemplate(XMLInStream stream, TableTemplate data)
        {
            stream.Attribute("id", out data.Id);
            stream.Attribute("lower_tier_table_id", out data.LowerTierId);
            stream.Attribute("higher_tier_table_id", out data.HigherTierId);
            stream.Attribute("max_user", out data.MaxUser);
            stream.Attribute("enabled", out data.Enabled);
            stream.Attribute("point_rummy_value", out data.PointRummyValue);
            stream.Attribute("rake_percentage", out data.RakePercentage);
            stream.Attribute("turn_time", out data.TurnTime);
            stream.Attribute("game_result_time", out data.GameResultTime);
            stream.Attribute("declaration_phase_time", out data.DeclarationPhaseTime);
            stream.Attribute("game_start_time", out data.GameStartTime);
            
            string gameType;
            stream.Attribute("game_type", out gameType);
            // Enum.Parse here is case-sensitive, so "POINT" gives GameType.POINT. A name not in
            // the enum throws ArgumentException, and a null throws ArgumentNullException.
            data.GameType = (GameType)Enum.Parse(typeof(GameType), gameType);
            
            string gameVariant;
            stream.Attribute("game_variant", out gameVariant);
            data.GameVariant = (GameVariant)Enum.Parse(typeof(GameVariant), gameVariant);
        }
        
        private void parseAvatar(XMLInStream stream, Avatar avatar)
        {

            stream.Attribute ("id", out avatar.Id);
            
            string gender;
            stream.Attribute ("gender", out gender);
            // Parsed the same way as game_type, so an unknown gender name throws
            // ArgumentException.
            avatar.Gender = (Gender)Enum.Parse(typeof(Gender), gender);
            
            stream.Attribute("nick_name", out avatar.Name);
        }

        private void parseLevelInfo(XMLInStream stream, LevelInfo data)
        {
            stream.Attribute ("level", out data.Level);
            stream.Attribute ("exp", out data.Exp);
            stream.Attribute ("name", out data.Name);
            stream.Attribute ("chips_lvl_up_bonus", out data.ChipsBonus);
        }
    }
}
