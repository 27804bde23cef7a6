/*
 * Reports one fueling record's import status and error reason, keyed by its Id.
 */
namespace CTASmartClient
{
  public class AbastecimentoStatusDTO
  {
    public string Id { get; set; }
    public string Status { get; set; }
    public string MotivoErro { get; set; }
  }
}
