/*
 * Parses the compact airport text into definitions: rows are split on line breaks with '#' rows
 * skipped, fields on ';', base points on spaces and commas, and runways on '|' and commas. Numbers
 * are read with Master.SysCulture; a short row or a malformed number throws and aborts the whole
 * parse.
 */
using System;
using System.Linq;
using UnityEngine;

// The airports drawn in the designer, as one asset (shipped as the rows of Resources/rworld/c_airports).
public class RAirportCompactDatabase : UnityEngine.Object
{
	public RAirportCompactDefinition[] Airports = new RAirportCompactDefinition[0];

	// Rows: ident;name;elevation;base points "x,z x,z";runways "orientation,length,width,widthIndex,normalizedWidth,border,low,high,offsetX,offsetZ|...".
	public static RAirportCompactDatabase Parse(string text)
	{
		Func<string, float> f = s => float.Parse(s, Master.SysCulture);
		RAirportCompactDatabase db = new RAirportCompactDatabase();
		db.Airports = text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Where(r => !r.StartsWith("#")).Select(row =>
		{
			string[] t = row.Split(';');
			RAirportCompactDefinition a = new RAirportCompactDefinition { name = t[0], AirportName = t[1], AirportElevation = f(t[2]) };
			// Base points lie on the ground plane, for example "10,5 20,5" gives (10,0,5) and
			// (20,0,5).
			a.basePoints = t[3].Split(' ').Select(p => p.Split(',')).Select(p => new Vector3(f(p[0]), 0f, f(p[1]))).ToArray();
			// Every runway needs all ten fields; its offset is (offsetX, offsetZ).
			a.runways = t[4].Split('|').Select(r => r.Split(',')).Select(r => new RAirportDesignerRunway
			{
				orientation = f(r[0]), lenght = f(r[1]), width = f(r[2]), RunwayWidthIndex = int.Parse(r[3]), NormalizedWidth = f(r[4]), Border = f(r[5]),
				low_Ident = r[6], high_Ident = r[7], offset = new Vector2(f(r[8]), f(r[9]))
			}).ToArray();
			return a;
		}).ToArray();
		return db;
	}
}
