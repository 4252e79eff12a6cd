using Xunit;
public class SmokeTests { [Fact] public void Runs() { Assert.Equal(0, Proxy.Mono.Utility.PrxCom.HRESULT.S_OK); } }
