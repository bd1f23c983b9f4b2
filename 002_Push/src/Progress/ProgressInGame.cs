/*
 * Saves and restores one GameObject's state through the ProgressManager blackboards as a byte blob
 * keyed by blackboard name and object name. OnStoreProgress writes, in order, the active flag,
 * then position, rotation and scale, then every public StoreField property and field of each
 * component whose class carries WantStoreProgress. OnRestoreProgress reads the same sequence back,
 * so both sides need identical flags and members or the stream goes out of step. Restore runs in
 * Awake and store runs in OnDestroy, while OnEnable and OnDisable track the active flag that gets
 * saved.
 */
using System;
using System.IO;
using System.Reflection;

using Pada1.Utils;

using UnityEngine;

using Push.App;

namespace Push.Progress
{
    public class ProgressInGame : MonoBehaviour
    {
        /// <summary>
        /// An empty value means the loaded level's name is used as the blackboard key.
        /// </summary>
        public string m_BlackBoardToStore = "";
        public bool m_StoreActive = true;
        public bool m_StoreTransform = true;

        /// <summary>
        /// Last known active state, which is saved instead of reading activeSelf at destroy time.
        /// </summary>
        bool m_Active = true;

        void OnEnable()
        {
            m_Active = gameObject.activeSelf;
        }

        void OnDisable()
        {
            // Skipped while a level is loading, so the disables caused by scene teardown keep the
            // previously recorded state.
            if(Application.isLoadingLevel == false)
            {
                m_Active = gameObject.activeSelf;
            }
        }
        
        void OnDestroy()
        {
            // Refreshes m_Active, unless a level is loading, before the store writes it.
            OnDisable();
            OnStoreProgress();
        }
        
        void Awake()
        {
            // Restores as soon as the component wakes. Nothing is applied when the blackboard
            // holds no entry.
            OnRestoreProgress();
        }

        internal void OnStoreProgress()
        {
            // For example, an empty m_BlackBoardToStore in a level named Forest stores under
            // Forest with this object's name. Two objects with the same name there therefore share
            // one entry.
            string lvlName = (m_BlackBoardToStore.Length > 0) ? m_BlackBoardToStore : Application.loadedLevelName;
            
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                if(m_StoreActive)
                {
                    BinaryIOUtils.Write(writer, m_Active);
                }

                if(m_StoreTransform)
                {
                    // Restore reads these back as 3, 4 and 3 floats, in this order.
                    BinaryIOUtils.Write(writer, transform.position);
                    BinaryIOUtils.Write(writer, transform.rotation);
                    BinaryIOUtils.Write(writer, transform.localScale);
                }
                
                MonoBehaviour[] behaviours = GetComponents<MonoBehaviour>();
                for(int i = 0; i < behaviours.Length; ++i)
                {
                    Type t = behaviours[i].GetType();
                    
                    // With inherit set to false, only an attribute declared on the concrete class
                    // counts.
                    object[] wantStoreAttributes = t.GetCustomAttributes(typeof(WantStoreProgress), false);
                    if(wantStoreAttributes.Length > 0)
                    {
                        // Restore walks the same GetProperties and GetFields lists in the same
                        // way, properties first.
                        PropertyInfo[] properties = t.GetProperties();
                        for (int j = 0; j < properties.Length; ++j)
                        {
                            object[] storeFieldAttributes = properties[j].GetCustomAttributes(typeof(StoreField), false);
                            // Loops once per StoreField attribute, which is at most once since the
                            // attribute does not allow multiples.
                            for(int jj = 0; jj < storeFieldAttributes.Length; ++jj)
                            {
                                object propVal = properties[j].GetValue(behaviours[i], null);
                                BinaryIOUtils.Write(writer, propVal);
                            }
                        }
                        
                        FieldInfo[] fields = t.GetFields();
                        for (int j = 0; j < fields.Length; ++j)
                        {
                            object[] storeFieldAttributes = fields[j].GetCustomAttributes(typeof(StoreField), false);
                            for(int jj = 0; jj < storeFieldAttributes.Length; ++jj)
                            {
                                object fieldVal = fields[j].GetValue(behaviours[i]);
                                BinaryIOUtils.Write(writer, fieldVal);
                            }
                        }
                    }
                }
                
                // ToArray copies the finished stream into a new array for the blackboard.
                ProgressManager.Singleton.BlackBoards.InsertData(lvlName, name, stream.ToArray ());
            }
        }

        internal void OnRestoreProgress()
        {
            string lvlName = (m_BlackBoardToStore.Length > 0) ? m_BlackBoardToStore : Application.loadedLevelName;
            byte[] data = ProgressManager.Singleton.BlackBoards.RetrieveData(lvlName, name);
            
            // With no stored entry, the object keeps its scene-authored state.
            if(data != null)
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    if(m_StoreActive)
                    {
                        m_Active = reader.ReadBoolean();
                        // This can deactivate the object during its own Awake.
                        gameObject.SetActive(m_Active);
                    }
                    
                    if(m_StoreTransform)
                    {
                        transform.position = new Vector3(reader.ReadSingle (), reader.ReadSingle (), reader.ReadSingle ());
                        transform.rotation = new Quaternion(reader.ReadSingle (), reader.ReadSingle (), reader.ReadSingle (), reader.ReadSingle ());
                        transform.localScale = new Vector3(reader.ReadSingle (), reader.ReadSingle (), reader.ReadSingle ());
                    }

                    MonoBehaviour[] behaviours = GetComponents<MonoBehaviour>();
                    for(int i = 0; i < behaviours.Length; ++i)
                    {
                        Type t = behaviours[i].GetType();

                        object[] wantStoreAttributes = t.GetCustomAttributes(typeof(WantStoreProgress), false);
                        if(wantStoreAttributes.Length > 0)
                        {
                            PropertyInfo[] properties = t.GetProperties();
                            for (int j = 0; j < properties.Length; ++j)
                            {
                                object[] storeFieldAttributes = properties[j].GetCustomAttributes(typeof(StoreField), false);
                                for(int jj = 0; jj < storeFieldAttributes.Length; ++jj)
                                {
                                    // A typed starting value is built and passed by ref to
                                    // BinaryIOUtils.Read. UnityEngine types get it from
                                    // TypeConverterUtils.ToUnityType, and other types get 0
                                    // converted to them, e.g. 0f for a float.
                                    object propVal = (properties[j].PropertyType.FullName.Contains ("UnityEngine")) ? TypeConverterUtils.ToUnityType(null, properties[j].PropertyType) : Convert.ChangeType (0, properties[j].PropertyType, System.Globalization.CultureInfo.InvariantCulture);
                                    BinaryIOUtils.Read(reader, ref propVal);
                                    properties[j].SetValue(behaviours[i], propVal, null);
                                }
                            }
                            
                            FieldInfo[] fields = t.GetFields();
                            for (int j = 0; j < fields.Length; ++j)
                            {
                                object[] storeFieldAttributes = fields[j].GetCustomAttributes(typeof(StoreField), false);
                                for(int jj = 0; jj < storeFieldAttributes.Length; ++jj)
                                {
                                    object fieldVal =  (fields[j].FieldType.FullName.Contains ("UnityEngine")) ? TypeConverterUtils.ToUnityType(null, fields[j].FieldType) : Convert.ChangeType (0, fields[j].FieldType, System.Globalization.CultureInfo.InvariantCulture);
                                    BinaryIOUtils.Read(reader, ref fieldVal);
                                    fields[j].SetValue(behaviours[i], fieldVal);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
