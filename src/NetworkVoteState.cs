/// <summary>
/// Holds seven unsigned values for a vote state as a plain value type; the constructor builds one
/// from another instance, and Reset zeroes every field so an instance can be reused.
/// </summary>
struct NetworkVoteState
{
    public uint firstValue;
    public uint secondValue;
    public uint thirdValue;
    public uint fourthValue;
    public uint fifthValue;
    public uint sixthValue;
    public uint seventhValue;

    public NetworkVoteState(NetworkVoteState newData)
    {
        this.firstValue = newData.firstValue;
        this.secondValue = newData.secondValue;
        this.thirdValue = newData.thirdValue;
        this.fourthValue = newData.fourthValue;
        this.fifthValue = newData.fifthValue;
        this.sixthValue = newData.sixthValue;
        this.seventhValue = newData.seventhValue;
    }

    public void Reset()
    {
        this.firstValue = 0;
        this.secondValue = 0;
        this.thirdValue = 0;
        this.fourthValue = 0;
        this.fifthValue = 0;
        this.sixthValue = 0;
        this.seventhValue = 0;
    }
}
