using Xunit;

// The scratch name chain ber/con/moka/aaa/Espress, through the classes as they are.
public class ScratchClassTests
{
    [Fact]
    public void MokaAppendsItsNameToWhatTheWrappedOneReturns()
    {
        Assert.Equal("Espress,moka", new moka(new Espress()).getDDD());
        Assert.Equal("Espress,moka,moka", new moka(new moka(new Espress())).getDDD());
        Assert.Equal("ber", new aaa().getDDD());
    }
}
