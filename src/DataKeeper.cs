/*
 * Saves a User object to EncryptedPlayerPrefs by reflection and loads it back, using each field's
 * name as its storage key. The constructor caches the field list and installs the keys, and Save
 * and Load then walk the same fields.
 */
using UnityEngine;
using System.Text;
using System.Reflection;
using System.Security;

public class DataKeeper
{
	User userInfo;
	System.Reflection.FieldInfo[] fields;

	public DataKeeper(User userData)
	{
		userInfo = userData;
		// Non-public fields are included too, so renaming any field changes its key and leaves
		// values saved earlier unread.
		fields = userInfo.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		// The keys are static, so a new DataKeeper replaces them for every caller.
		EncryptedPlayerPrefs.keys = new string[] {
				"KEY_PLACEHOLDER_1",
				"KEY_PLACEHOLDER_2",
				"KEY_PLACEHOLDER_3",
				"KEY_PLACEHOLDER_4",
				"KEY_PLACEHOLDER_5"
		};
	}

	public void Save()
	{
		foreach(System.Reflection.FieldInfo field in fields)
		{
			// Enums are stored as their int value; fields of any other type are skipped.
			if(field.FieldType == typeof(int))
				EncryptedPlayerPrefs.SetInt(field.Name, (int)field.GetValue(userInfo));

			else if(field.FieldType.IsEnum == true)
				EncryptedPlayerPrefs.SetInt(field.Name, (int)field.GetValue(userInfo));
				
			else if (field.FieldType == typeof(float)) 
				EncryptedPlayerPrefs.SetFloat(field.Name, (float)field.GetValue(userInfo));
			
			else if(field.FieldType == typeof(string))
				EncryptedPlayerPrefs.SetString(field.Name, (string)field.GetValue(userInfo));
				
		}
	}

	public void Load()
	{
		foreach(System.Reflection.FieldInfo field in fields)
		{
			if(field.FieldType == typeof(int))
				field.SetValue(userInfo, EncryptedPlayerPrefs.GetInt(field.Name));
			
			else if(field.FieldType.IsEnum == true)
				field.SetValue(userInfo, EncryptedPlayerPrefs.GetInt(field.Name));
			
			else if (field.FieldType == typeof(float)) 
				field.SetValue(userInfo, EncryptedPlayerPrefs.GetFloat(field.Name));
			
			else if(field.FieldType == typeof(string))
				field.SetValue(userInfo, EncryptedPlayerPrefs.GetString(field.Name));
			
		}
	}
}
