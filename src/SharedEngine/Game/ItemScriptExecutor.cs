/*
 * Runs item scripts by name, keeping one lazily created ItemScript instance per name in a static
 * cache shared by every caller and owner.
 */
using System.Collections.Generic;

namespace SharedEngine.Game
{
    public class ItemScriptExecutor
    {
        public delegate ItemScript ItemScriptCreator(string name);

        static Dictionary<string, ItemScript> s_itemScriptMap = new Dictionary<string, ItemScript>();
        /// <summary>
        /// Must be assigned before any Execute call, because the first call for each name invokes
        /// it to build the instance.
        /// </summary>
        public static ItemScriptCreator CreateItemScript = null;

        public static void ExecuteEquip(string scriptName, BaseCharacter owner)
        {
            // 첫 실행시 인스턴스 생성
            if (!s_itemScriptMap.ContainsKey(scriptName))
            {
                s_itemScriptMap.Add(scriptName, CreateItemScript(scriptName));
            }

            // Once cached, the same instance serves every later equip, unequip or consume of that
            // name, so any state it holds is shared across owners.
            s_itemScriptMap[scriptName].Equip(owner);
        }

        public static void ExecuteUnEquip(string scriptName, BaseCharacter owner)
        {
            // 첫 실행시 인스턴스 생성
            if (!s_itemScriptMap.ContainsKey(scriptName))
            {
                s_itemScriptMap.Add(scriptName, CreateItemScript(scriptName));
            }

            s_itemScriptMap[scriptName].UnEquip(owner);
        }

        public static void ExecuteConsume(string scriptName, BaseCharacter owner)
        {
            // 첫 실행시 인스턴스 생성
            if (!s_itemScriptMap.ContainsKey(scriptName))
            {
                s_itemScriptMap.Add(scriptName, CreateItemScript(scriptName));
            }

            s_itemScriptMap[scriptName].Consume(owner);
        }
    }
}
