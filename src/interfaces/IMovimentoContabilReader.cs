/*
 * Declares one read of a MovimentoContabilDTO by account, company, ano agrícola and reference
 * date.
 */
using DataTransfer.DTO;
using System;

namespace Domain.interfaces
{
    public interface IMovimentoContabilReader
    {
        MovimentoContabilDTO ConsultaMovimentoAte(int idConta, int idEmpresa, int idAnoAgricola, DateTime dataReferencia);
    }
}
