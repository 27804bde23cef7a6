/*
 * An exchange situation with one shared instance, NaoSeAplica, whose Id is 1.
 */
namespace Constants.VO
{
  public class SituacaoDeCambioVO
  {
    public int Id { get; set; }

    public static SituacaoDeCambioVO NaoSeAplica { get; } = new SituacaoDeCambioVO { Id = 1 };
  }
}
