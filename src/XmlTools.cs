/*
 * Keeps the sound and music switches in an XML file. CreateXml writes a default file with both set
 * to True if none exists. ReadXml copies the attributes into the two string fields, and UpdateXml
 * writes the fields back and saves.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class XmlTools
{
    /// <summary>
    /// The settings file is kept under persistentDataPath, which can be written on every platform.
    /// </summary>
    private string XmlPath = Application.persistentDataPath + "/VoiceData.xml";

    public string soundData;
    public string musicData;
    //创建Xml文档
    private void CreateXml()
    {
        if (!File.Exists(XmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();

            //创建一个xml的声明段落，<?xml version="1.0" encoding="utf-8" ?>
            //Create an XML declaration.
            XmlNode xmlNode = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(xmlNode);

            //创建一个根节点（一级）
            XmlElement root = xmlDoc.CreateElement("XmlRoot");
            xmlDoc.AppendChild(root);

            //在根节点上创建一个子节点（二级）
            XmlElement xmlElemSound = xmlDoc.CreateElement("Voice");
            xmlElemSound.SetAttribute("Sound", "True");
            xmlElemSound.SetAttribute("Music", "True");
            root.AppendChild(xmlElemSound);
            xmlDoc.Save(XmlPath);
            Debug.Log("[XmlTools]不存在，已创建");
        }
        else
        {
            Debug.Log("[XmlTools]已存在");
        }
    }

    //读取XML
    public void ReadXml()
    {
        CreateXml();
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the loaded file cannot pull in external entities or resources.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(XmlPath);
        XmlNode xmlRoot = xmlDoc.SelectSingleNode("XmlRoot");
        // Each child of XmlRoot overwrites the fields, so with several children the last one wins.
        // A child lacking either attribute makes that lookup return null.
        foreach (XmlNode xmlNodeSon in xmlRoot.ChildNodes)
        {
            soundData = xmlNodeSon.Attributes["Sound"].Value;
            musicData = xmlNodeSon.Attributes["Music"].Value;
        }
    }

    //更新XML
    public void UpdateXml()
    {
        CreateXml();

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(XmlPath);
        XmlNode xmlRoot = xmlDoc.SelectSingleNode("XmlRoot");
        foreach (XmlNode xmlNodeSon in xmlRoot.ChildNodes)
        {
            // Both fields are written into every child as they stand.
            xmlNodeSon.Attributes["Sound"].Value = soundData;
            xmlNodeSon.Attributes["Music"].Value = musicData;
        }
        xmlDoc.Save(XmlPath);
    }
}
