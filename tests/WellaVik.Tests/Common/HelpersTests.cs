/*
 * Round-trips a data contract object through SerializationHelper, restoring it from its serialized
 * form and the type's assembly-qualified name, and checks that both marked members come back
 * unchanged.
 */
using System.Runtime.Serialization;
using WellaVik.Common.Helpers;
using Xunit;

namespace WellaVik.Tests.Common
{
	public class HelpersTests
	{
		[DataContract]
		public class ScreenArg
		{
			[DataMember]
			public int InspectionId { get; set; }

			[DataMember]
			public string Title { get; set; }
		}

		[Fact]
		public void ScreenArgumentIsRestoredFromItsTypeName()
		{
			var arg = new ScreenArg { InspectionId = 42, Title = "Brakes" };

			var restored = (ScreenArg)SerializationHelper.DeserializeDataContract(
				typeof(ScreenArg).AssemblyQualifiedName, SerializationHelper.SerializeDataContract(arg));

			Assert.Equal(42, restored.InspectionId);
			Assert.Equal("Brakes", restored.Title);
		}
	}
}
