/*
 * Plain holder for a blob's name, optional creation time and metadata dictionary, all set at once
 * through the constructor; the dictionary is stored as the reference passed in.
 */
using System;
using System.Collections.Generic;
namespace Bratera.Service.Common
{
	public class CloudBlobProperties
	{
		public string Name { get; set; }
		public DateTimeOffset? Created { get; set; }
		public IDictionary<string,string> Metadata { get; set; }

		public CloudBlobProperties(string name, DateTimeOffset? created, IDictionary<string,string> metadata)
		{
			Name = name;
			Created = created;
			Metadata = metadata;
		}
		
	}
}
