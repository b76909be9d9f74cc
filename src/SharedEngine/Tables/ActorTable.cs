/*
 * Defines the XML-mapped properties of each actor and a table that holds all of them in one static
 * list. Loading an ActorTable through XmlSerializer calls the Actors setter, which replaces that
 * static list. GetProperty and Clear then work on it with no instance needed. Inside
 * ActorProperty, the numbered DefaultParts and DefaultEffect attributes are gathered into two
 * ordered lists as they are set.
 */
using System.Collections.Generic;
using Shared.Helper;
using System.Xml.Serialization;
using Shared;
using UnityDebug = Shared.UnityDebug;
using System;

namespace SharedEngine.Tables
{
    /// <summary>
    /// AI제작틀에서 columns이 default요소를 가진 class
    /// </summary>    
    [Serializable]
    public class ActorProperty
    {
        /// <summary>
        /// 캐릭터 이름
        /// </summary>
        [XmlAttribute( "Name" )]
        public string name = "";

        [XmlAttribute( "MoveControllerType" )]
        public MoveControllerType moveControllerType;

        /// <summary>
        /// 충돌체 타입
        /// </summary>
        [XmlAttribute( "IsTrigger" )]
        public bool isTrigger;

        /**
        @var        boneBase
        @brief      Actor를 잡았을 때 기본으로 잡히는 뼈대의 이름을 설정합니다.
        */
        [XmlAttribute( "BoneBase" )]
        public string boneBase = "";

        /**
        @var        colliderBone
        @brief      머리위에 Text가 출력될 때 기준이 되는 뼈대의 이름을 설정합니다.
        */
        [XmlAttribute( "ColliderBone" )]
        public string colliderBone = "";

        /**
        @var        actionSet
        @brief      Actor가 수행할 Action의 집합을 지정합니다.
        */
        [XmlAttribute( "ActionSet" )]
        public string actionSet = "";

        /**
        @var        partsSlotSet
        @brief      Actor에 지정할 Parts Slot의 집합을 지정합니다.
        */
        [XmlAttribute( "PartsSlotSet" )]
        public string partsSlotSet = "";

        /**
        @var        rotationTime
        @brief      회전에 걸리는 시간을 지정합니다.
        */
        [XmlAttribute( "RotationTime" )]
        public float rotationTime;

        /**
        @var        radius
        @brief      Radius에 사용됩니다.
        */
        [XmlAttribute( "Radius" )]
        public float radius;

        /**
        @var        height
        @brief      토글에 사용됩니다.
        */
        [XmlAttribute( "Height" )]
        public float height;


        /// <summary>
        /// Filled only by the DefaultPartsN setters, in the order they are called. It is not
        /// indexed by the attribute's number.
        /// </summary>
        [XmlIgnore]
        private List< string > defaultPartsList = new List< string >();

        /// <summary>
        /// Returns an array copy, so callers cannot change the stored list through it.
        /// </summary>
        [XmlIgnore]
        public string[] DefaultPartsList
        {
            get
            {
                return defaultPartsList.ToArray();
            }
        }

        /// <summary>
        /// Each setter appends a non-empty value, and each getter reads by list position. Example:
        /// DefaultParts1="a", DefaultParts2="" and DefaultParts3="c" give the list [a, c], so
        /// DefaultParts2 then reads "c" and DefaultParts3 reads "". Setting the same property twice
        /// appends twice.
        /// </summary>
        [XmlAttribute( "DefaultParts1" )]
        public string DefaultParts1
        {
            get
            {
                if ( defaultPartsList.Count > 0 )
                {
                    return defaultPartsList[ 0 ];
                }

                return "";
            }

            set
            {
                // Empty values are skipped, so blank columns do not leave gaps in the list.
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultPartsList.Add( value );
            }
        }

        /// <summary>
        /// Same append rule as DefaultParts1; reads list position 1.
        /// </summary>
        [XmlAttribute( "DefaultParts2" )]
        public string DefaultParts2
        {
            get
            {
                if ( defaultPartsList.Count > 1 )
                {
                    return defaultPartsList[ 1 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultPartsList.Add( value );
            }
        }

        [XmlAttribute( "DefaultParts3" )]
        public string DefaultParts3
        {
            get
            {
                if ( defaultPartsList.Count > 2 )
                {
                    return defaultPartsList[ 2 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultPartsList.Add( value );
            }
        }

        [XmlAttribute( "DefaultParts4" )]
        public string DefaultParts4
        {
            get
            {
                if ( defaultPartsList.Count > 3 )
                {
                    return defaultPartsList[ 3 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultPartsList.Add( value );
            }
        }

        [XmlAttribute( "DefaultParts5" )]
        public string DefaultParts5
        {
            get
            {
                if ( defaultPartsList.Count > 4 )
                {
                    return defaultPartsList[ 4 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultPartsList.Add( value );
            }
        }

        /// <summary>
        /// Effects follow the same scheme as parts, with three slots: each non-empty DefaultEffectN
        /// value is appended, and the getters read by position.
        /// </summary>
        private List< string > defaultEffectList = new List< string >();
        public string[] DefaultEffectList
        {
            get
            {
                return defaultEffectList.ToArray();
            }
        }

        /// <summary>
        /// Example: DefaultEffect1="" and DefaultEffect2="x" leave the list as [x], so
        /// DefaultEffect1 reads "x".
        /// </summary>
        [XmlAttribute( "DefaultEffect1" )]
        public string DefaultEffect1
        {
            get
            {
                if ( defaultEffectList.Count > 0 )
                {
                    return defaultEffectList[ 0 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultEffectList.Add( value );
            }
        }

        [XmlAttribute( "DefaultEffect2" )]
        public string DefaultEffect2
        {
            get
            {
                if ( defaultEffectList.Count > 1 )
                {
                    return defaultEffectList[ 1 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultEffectList.Add( value );
            }
        }

        [XmlAttribute( "DefaultEffect3" )]
        public string DefaultEffect3
        {
            get
            {
                if ( defaultEffectList.Count > 2 )
                {
                    return defaultEffectList[ 2 ];
                }

                return "";
            }

            set
            {
                if ( value.Length == 0 )
                {
                    return;
                }

                defaultEffectList.Add( value );
            }
        }

        [XmlAttribute( "AddComponent" )]
        public string addComponent = "";
    }

    [XmlRoot( "ActorTable" )]
    public class ActorTable
    {
        /// <summary>
        /// Shared by every ActorTable instance; the last deserialized table wins.
        /// </summary>
        private static List< ActorProperty > s_properties = new List< ActorProperty >();

        [XmlArray( "Actors" )]
        [XmlArrayItem( "Actor" )]
        public ActorProperty[] Actors
        {
            get { return s_properties.ToArray(); }
            // A new list is built from the array, so later changes to that array do not reach the
            // table.
            set { s_properties = new List<ActorProperty>( value ); }
        }

        /// <summary>
        /// Returns the first actor whose name matches exactly, or null when none does. The
        /// found-check and the name are passed to Log.Error.
        /// </summary>
        public static ActorProperty GetProperty( string name )
        {
            ActorProperty actorProperty = s_properties.Find(
                delegate( ActorProperty rhs )
                {
                    return rhs.name == name;
                } );
            UnityDebug.Log.Error( null != actorProperty, "(ActorTable.GetProperty) ActorProperty Name {0}이 없어요.", name );
            return actorProperty;
        }

        /// <summary>
        /// Empties the shared store, so every later GetProperty finds nothing until a table is
        /// loaded again.
        /// </summary>
        public static void Clear()
        {
            s_properties.Clear();
        }
    }
}
