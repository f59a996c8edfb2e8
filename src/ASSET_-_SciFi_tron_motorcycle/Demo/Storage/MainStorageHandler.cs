/*
 * Builds name.xml file paths inside Unity's persistent data directory.
 */
using System.Xml.Serialization;
using UnityEngine;

public class MainStorageHandler {

    private string PathFromName(string name)
    {
        return Application.persistentDataPath + "/" + name + ".xml";
    }
}
