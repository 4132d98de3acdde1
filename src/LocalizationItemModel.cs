/*
 * Serializable record for one localization entry: a term, its definition and a comment.
 */
using System;

[Serializable]
public class LocalizationItemModel
{
	public string term;
	public string definition;
	public string comment;
}
