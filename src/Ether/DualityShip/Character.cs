/*
 * Base for character traits. Subclasses set kind, name and text in their constructors and override
 * InitShip to add or subtract from a ship's multipliers. A character is saved as a JSON object
 * holding only its kind name, and LoadS rebuilds it by passing that name to CharacterFactory.
 */
using UnityEngine;
using LitJson;

namespace Ether.DualityShip
{
    public class Character
    {
        public enum CharacterKind
        {
            CHARACTER_NONE,
            CHARACTER_BOLD,//胆大
            CHARACTER_TIMID,//胆小
            CHARACTER_BRAVE,//勇敢
            CHARACTER_SD,//沙雕
            CHARACTER_NIUBI,//你好牛逼
            CHARACTER_OBSCENE,//色魔
            CHARACTER_CRAZY,//疯子
            CHARACTER_CALM,//冷静
            CHARACTER_CHANGED,//善变
        }

        public CharacterKind m_Kind;
        public string m_Name = "性格";
        public string m_Describe = "你的性格";
        public virtual CharacterKind InitShip(Ship ship)
        {
            return m_Kind;
        }

        public JsonData Save()
        {
            JsonData json = new JsonData();
            json.SetJsonType(JsonType.Object);
            // The enum name is stored as text, so LoadS relies on CharacterFactory resolving that
            // same name.
            json["Kind"] = m_Kind.ToString();
            return json;
        }


        public void Load(JsonData json)
        {
        }

        public static Character LoadS(JsonData json)
        {
            string name = json["Kind"].ValueAsString();
            Character character = CharacterFactory.Instance.CreateCharacter(name);
            // If the factory gives no character, null is returned and Load is not called.
            if (character == null)
                return character;
            character.Load(json);
            return character;
        }
        /// <summary>
        /// Builds an empty JSON object with no Kind key.
        /// </summary>
        public static JsonData ReturnNullJson()
        {
            JsonData json = new JsonData();
            json.SetJsonType(JsonType.Object);
            return json;
        }
    }
 
}
