/*
 * Holds one weapon's settings and sprites, but saves only its id and ownership flag, each weapon
 * in its own protobuf file. Init names the file after the runtime type and weaponId, and the base
 * InitProtobuf either writes the current values when no file exists or reads them back. Setting
 * Own rewrites the file on every change, while SetOwn changes memory only.
 */
using UnityEngine;
using System;
using System.IO;
using DG.Tweening;
using UnityEngine.UI;
using Google.Protobuf;

[Serializable]
public class WeaponData : ZendaRaObject {
    public string weaponId;							// 武器ID，字符串类型
    public int minForece;							// 撞击所需最小力量
    public int maxForece;							// 撞击所需最大力量
    public string skillId;							// 被动技能ID
    public int attackValue;							// 真实攻击数值
    public int attackValue2;						// 显示攻击数值
    public string actorName;						// 武器名称
    public string weaponPic;						// 武器图标
    public int upgradeCoinCost;						// 升级需要消耗的金币
    public int upgradeVideoCost;					// 升级需要消耗的广告观看
    public string upgradeMoneyCostId;				// 升级需要消耗的金钱
    public WeaponType weaponType;					// 武器类型，有获取武器和发射武器
    public WeaponCategory weaponCategory;			// 武器种类，只有剑和箭
    [SerializeField]
    bool own;										// 是否拥有
    public string shootWeaponPic;					// 发射武器图标
    public string[] weaponBrokenPic;				// 武器破损的材质
    public int maxBulletNum;						// 箭最大弹药数
    
    public Sprite texture;							// 武器图标 Sprintt类型
    public Sprite shootTexture;						// 发射武器图标 Sprintt类型
    public Sprite textureBroken;					// 武器破损 Sprintt类型
    public Sprite[] mulTextureBroken;               // 武器破损 Sprintt类型
    // 武器已拥有，用作解锁武器
    public bool Own {
        get {
            return own;
        }
        set {
            own = value;
            // Writes to protobufFilePath, so Init must have run first to set that path.
            WriteToProtobuf();
        }
    }

    /// <summary>
    /// Changes ownership in memory only; the file keeps its old value until WriteToProtobuf runs.
    /// </summary>
    public void SetOwn(bool own) {
        this.own = own;
    }

    // 初始化物品信息
    public override void Init() {
        // For example, weaponId "sword1" gives the file name "WeaponData_sword1"; a subclass would
        // get its own type name as the prefix.
        InitProtobuf(GetType().Name + "_" + weaponId);
    }

    public override void ReadFromProtobuf() {
        Byte[] file = File.ReadAllBytes(protobufFilePath);
        WeaponDataProtobuf bufObject = WeaponDataProtobuf.Parser.ParseFrom(file);
        weaponId    = bufObject.WeaponId;
        // Only the id and ownership come from the file; every other field keeps its serialized
        // value.
        own         = bufObject.Own;
    }

    public override void WriteToProtobuf() {
        WeaponDataProtobuf bufObject = new WeaponDataProtobuf();
        bufObject.WeaponId  = weaponId;
        bufObject.Own       = own;

        Byte[] file;
        using (MemoryStream ms = new MemoryStream()) {
            bufObject.WriteTo(ms);
            file = ms.ToArray();
        }

        File.WriteAllBytes(protobufFilePath, file);
    }
}
