/*
 * Serializable kinds of results file, from None (0) to ClassList (11), each with an explicit
 * number.
 */
using System;
using System.Xml.Serialization;

namespace Lorvator.Data
{
	[Serializable]
	public enum ResultsFileType
	{
		None					= 0,
		Normal					= 1,
		AutoName				= 2,
		LorvatorManager			= 3,
		MarkupFile				= 4,
		External				= 5,
		ResumeLater				= 6,
		UploadToOnlineCourse	= 7,
		Temp					= 8,
		UseRemoteResults		= 9,
		LiveClassAutoSave		= 10,
		ClassList				= 11
	}
}
