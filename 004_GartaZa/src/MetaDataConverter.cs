/*
 * Passes data through unchanged in both conversion directions for the META POS type, naming
 * "PosConnection" as its server page.
 */
using System;

namespace GartaZa
{
	public class MetaDataConverter : IDataConverter
	{

		public PosType PosType
		{
			get
			{
				return PosType.META;
			}
		}

		public string ServerPage
		{
			get
			{
				return "PosConnection";
			}
		}

		public string Convert(DataConvertType type, string data)
		{
			return data;
		}
	}
}
