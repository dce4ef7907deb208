using Xunit;
public class SmokeTest { [Fact] public void Runs() { Assert.Equal("1", REX.Common.REXVersion.DedicatedVersionName.Length > 0 ? "1" : "0"); } }
