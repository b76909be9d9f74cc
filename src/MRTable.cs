/*
 * Fills the game's data tables from bundled text assets, at most once per process. The first call
 * sets the loaded flag, asks XmlManager to load its text assets and walks TableList. Each asset is
 * routed by its exact name to TableSerializer.Derialize with the matching table type, given the
 * asset's raw bytes. Afterwards XmlManager is cleared. Callers can invoke Load from several
 * places, because every call after the first returns at once.
 */
using UnityEngine;
using SharedEngine.Tables;
using Shared.Data;

internal sealed class MRTable
{
    /// <summary>
    /// Static for the whole process; nothing resets it.
    /// </summary>
    static bool s_isLoadedTable = false;
    public static void Load()
    {
        if (s_isLoadedTable) return;

        // Set before loading starts. An exception during loading leaves it true, so later calls
        // return without retrying.
        s_isLoadedTable = true;

        // Must run before TableList is read so the list holds the assets to deserialize.
        XmlManager.Instance.LoadTextAsset();
        foreach (TextAsset asset in XmlManager.Instance.TableList)
        {
            // Matching is exact and case-sensitive. An asset whose name has no case is skipped
            // silently, and two assets with the same name are both deserialized into the same
            // table type.
            switch(asset.name)
            {
                case "C_StringTable":
                // The return value is not kept here, so each table is expected to be filled by the
                // Derialize call itself. Every case below follows the same pattern.
                TableSerializer.Derialize<StringTable>(asset.bytes);
                break;

                case "C_StartingItem":
                TableSerializer.Derialize<StartingItemTable>(asset.bytes);
                break;

                case "C_Story":
                TableSerializer.Derialize<StoryTable>(asset.bytes);
                break;

                case "C_Buff":
                TableSerializer.Derialize<BuffTable>(asset.bytes);
                break;

                case "C_Actor":
                TableSerializer.Derialize<ActorTable>(asset.bytes);
                break;

                case "C_VirtualCommand":
                TableSerializer.Derialize<VirtualCommandTable>(asset.bytes);
                break;

                case "C_AnimationBlending":
                TableSerializer.Derialize<AnimationBlendingTable>(asset.bytes);
                break;

                case "C_Parts":
                TableSerializer.Derialize<PartsTable>(asset.bytes);
                break;

                case "CS_Character":
                TableSerializer.Derialize<CharacterTable>(asset.bytes);
                break;

                case "CS_CharacterLevel":
                TableSerializer.Derialize<CharacterLevelTable>(asset.bytes);
                break;

                case "CS_Cardmon":
                TableSerializer.Derialize<CardmonTable>(asset.bytes);
                break;

                case "CS_CardmonLevel":
                TableSerializer.Derialize<CardmonLevelTable>(asset.bytes);
                break;

                case "C_Monster":
                TableSerializer.Derialize<MonsterTable>(asset.bytes);
                break;

                case "CS_Skill":
                TableSerializer.Derialize<SkillTable>(asset.bytes);
                break;

                case "C_ReinforceRate":
                TableSerializer.Derialize<ReinforceRateTable>(asset.bytes);
                break;

                case "CS_Gem":
                TableSerializer.Derialize<GemTable>(asset.bytes);
                break;

                case "CS_GuildLevel":
                TableSerializer.Derialize<GuildLevelTable>(asset.bytes);
                break;

                case "CS_GuildSkill":
                TableSerializer.Derialize<GuildSkillTable>(asset.bytes);
                break;

                case "CS_GuildSkillLevel":
                TableSerializer.Derialize<GuildSkillLevelTable>(asset.bytes);
                break;

                case "CS_GuildMark":
                TableSerializer.Derialize<GuildMarkTable>(asset.bytes);
                break;

                case "CS_Stage":
                TableSerializer.Derialize<StageTable>(asset.bytes);
                break;

                case "CS_Reward":
                TableSerializer.Derialize<RewardTable>(asset.bytes);
                break;

                case "C_ElementRelation":
                TableSerializer.Derialize<ElementRelationTable>(asset.bytes);
                break;

                case "C_ItemSet":
                TableSerializer.Derialize<ItemSetTable>(asset.bytes);
                break;

                case "CS_Collection":
                TableSerializer.Derialize<CollectionTable>(asset.bytes);
                break;

                case "CS_WorldBoss":
                TableSerializer.Derialize<WorldBossTable>(asset.bytes);
                break;

                case "CS_Shop":
                TableSerializer.Derialize<ShopTable>(asset.bytes);
                break;

                case "CS_PartTime":
                TableSerializer.Derialize<PartTimeTable>(asset.bytes);
                break;

                // The asset named "C_Guest" fills MRSettingTable, so the asset name and the table
                // type differ here.
                case "C_Guest":
                TableSerializer.Derialize<MRSettingTable>(asset.bytes);
                break;

                // This asset name has the MR_ prefix instead of C_ or CS_; the case must match it
                // exactly.
                case "MR_DisconnectNote":
                TableSerializer.Derialize<DisconnectNoteTable>(asset.bytes);
                break;

                case "C_FilteringWord":
                TableSerializer.Derialize<FilteringWordTable>(asset.bytes);
                break;

                case "C_GameMenu":
                TableSerializer.Derialize<GameMenuTable>(asset.bytes);
                break;

                case "C_Colosseum":
                TableSerializer.Derialize<ColosseumTable>(asset.bytes);
                break;

                case "C_ColosseumElement":
                TableSerializer.Derialize<ColosseumElementTable>(asset.bytes);
                break;

                case "C_CardmonTransform":
                TableSerializer.Derialize<CardmonTransformTable>(asset.bytes);
                break;

                case "CS_GuildDefense":
                TableSerializer.Derialize<GuildDefenseTable>(asset.bytes);
                break;

                case "CS_TimeEventPreset":
                TableSerializer.Derialize<TimeEventPresetTable>(asset.bytes);
                break;
            }
        }
        // Runs only after every asset has been handled; later Load calls never reach it again
        // because of the flag.
        XmlManager.Instance.Clear();
    }
}
