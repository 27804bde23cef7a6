using System.Collections.Generic;

namespace CTASmartClient
{
  // A troca com o CTA Smart: os abastecimentos recebidos e a situação da importação de cada um, a devolver.
  public class AbastecimentosEnvelopeDTO
  {
    public ResponseDTO AbastecimentosResponse { get; set; } = new ResponseDTO();
    public PayloadDTO AbastecimentosPayload { get; set; } = new PayloadDTO();

    public class ResponseDTO
    {
      public List<AbastecimentoDTO> Abastecimentos { get; set; } = new List<AbastecimentoDTO>();
    }

    public class PayloadDTO
    {
      public List<AbastecimentoStatusDTO> Abastecimentos { get; set; } = new List<AbastecimentoStatusDTO>();
    }
  }
}
