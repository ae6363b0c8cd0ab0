/*
 * Base for items saved between sessions: subclasses override the read and write methods, and
 * InitProtobuf calls one of them depending on whether the save file exists.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class ZendaRaObject {
	[Header("游戏内物品数据")]
	public ZendaRaObjectType objectType;

	protected string protobufFilePath;

    public virtual void ReadFromProtobuf() {

    }
    public virtual void WriteToProtobuf() {

    }	
	
	public virtual void Init() {
    }

    public virtual void InitProtobuf(string fileName) {		
		protobufFilePath = Application.persistentDataPath + "/" + fileName;
		if(!File.Exists(protobufFilePath)) {
			WriteToProtobuf();
		} else {
            ReadFromProtobuf();
        }
    }
}
